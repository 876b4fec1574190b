using System.Linq;
using JalveNor.Models;
using JalveNor.Services;
using JalveNor.UI;

namespace JalveNor;

public partial class Form1 : Form
{
    private readonly SignalingClient _client = new();
    private readonly RemoteSessionManager _sessionManager;
    private readonly TrayIconService _tray;
    private readonly SemaphoreSlim _connectLock = new(1, 1);
    private readonly HashSet<string> _onlineClientIds = new(StringComparer.Ordinal);
    private readonly System.Windows.Forms.Timer _onlineStatusTimer = new() { Interval = 15_000 };
    private ImageList? _computerStatusImages;
    private AddressBook _book = new();
    private CancellationTokenSource? _reconnectCts;
    private bool _isBusy;
    private bool _isExiting;
    private bool _onlineRefreshRunning;

    public Form1()
    {
        InitializeComponent();

        _sessionManager = new RemoteSessionManager(_client);
        _tray = new TrayIconService(this);

        _sessionManager.Log += message => RunOnUi(() =>
        {
            Log(message);
        });
        _sessionManager.SessionClosed += () => RunOnUi(() =>
        {
            pnlSession.Visible = false;
            SetButtonsEnabled(true);
        });

        _tray.CopyIdRequested += () => RunOnUi(() => btnCopyId_Click(this, EventArgs.Empty));
        _tray.ExitRequested += async () =>
        {
            _isExiting = true;
            await _sessionManager.DisposeAsync();
            await _client.DisposeAsync();
        };

        WireEvents();

        SetupComputerStatusIcons();
        LoadAddressBook();
        _onlineStatusTimer.Tick += async (_, _) => await RefreshOnlineStatusesAsync();
        Shown += async (_, _) =>
        {
            _onlineStatusTimer.Start();
            await RefreshOnlineStatusesAsync();
        };
        FormClosed += (_, _) =>
        {
            _onlineStatusTimer.Stop();
            _onlineStatusTimer.Dispose();
            _computerStatusImages?.Dispose();
        };

        RefreshTrustedUsersList();
        RefreshConfigSummary();

        Shown += (_, _) => StartAutoReconnectLoop();
        FormClosed += async (_, _) =>
        {
            _reconnectCts?.Cancel();
            _reconnectCts?.Dispose();
            if (!_isExiting)
            {
                await _sessionManager.DisposeAsync();
                await _client.DisposeAsync();
            }
            _tray.Dispose();
            _connectLock.Dispose();
        };
    }

    private void WireEvents()
    {
        _client.Registered += client => RunOnUi(async () =>
        {
            txtYourId.Text = ClientIdStorage.FormatDisplay(client.ClientId);
            SetStatus("Online", Color.FromArgb(40, 167, 69));
            _tray.UpdateStatus(txtYourId.Text, "Online");
            SetButtonsEnabled(true);
            Log($"Registrado com ID {txtYourId.Text}");
            await SyncTrustedSupportersAsync();
            await RefreshOnlineStatusesAsync();
        });
        _client.ConnectionRequested += request => RunOnUi(async () => await HandleConnectionRequestAsync(request));
        _client.ConnectionPending += request => RunOnUi(() =>
        {
            Log($"Aguardando aceite de {ClientIdStorage.FormatDisplay(request.TargetClientId)}...");
            SetButtonsEnabled(false);
        });
        _client.ConnectionAccepted += session => RunOnUi(async () =>
        {
            var weAreHost = session.HostClientId == _client.CurrentClient?.ClientId;
            var otherName = weAreHost ? session.SupporterName : session.HostName;
            var otherId = weAreHost ? session.SupporterClientId : session.HostClientId;

            lblSessionInfo.Text = $"Sessão ativa com {otherName} ({ClientIdStorage.FormatDisplay(otherId)})";
            pnlSession.Visible = true;
            tabs.SelectedTab = tabReceive;
            SetButtonsEnabled(false);
            Log($"Conexão aceita! Sessão {session.SessionId[..8]}...");

            if (weAreHost)
                await _sessionManager.StartAsHostAsync(session);
            else
                await _sessionManager.StartAsSupporterAsync(session);
        });
        _client.ConnectionRejected += request => RunOnUi(() =>
        {
            Log($"Conexão recusada por {ClientIdStorage.FormatDisplay(request.TargetClientId)}.");
            SetButtonsEnabled(true);
        });
        _client.SessionEnded += _ => RunOnUi(async () =>
        {
            await _sessionManager.StopAsync();
            pnlSession.Visible = false;
            SetButtonsEnabled(true);
            Log("Sessão encerrada.");
        });
        _client.Error += message => RunOnUi(() =>
        {
            Log($"Erro: {message}");
            SetButtonsEnabled(true);
            MessageBox.Show(message, "QuadeRio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        });
        _client.StatusChanged += status => RunOnUi(() =>
        {
            if (status.Contains("Desconectado", StringComparison.OrdinalIgnoreCase))
            {
                SetStatus("Offline", Color.Gray);
                _tray.UpdateStatus(txtYourId.Text, "Offline");
                SetButtonsEnabled(false);
            }
            else if (status.Contains("Reconect", StringComparison.OrdinalIgnoreCase) ||
                     status.Contains("Conectando", StringComparison.OrdinalIgnoreCase))
            {
                SetStatus(status, Color.Orange);
            }
            else if (status.Contains("Reconectado", StringComparison.OrdinalIgnoreCase))
            {
                SetStatus("Online", Color.FromArgb(34, 197, 94));
            }

            Log(status);
        });
        _client.Disconnected += () => RunOnUi(() =>
        {
            SetStatus("Reconectando...", Color.Orange);
            _tray.UpdateStatus(txtYourId.Text, "Reconectando");
            SetButtonsEnabled(false);
        });
    }

    private void LoadAddressBook()
    {
        _book = AddressBookStorage.Load();
        RefreshStoresList();
    }

    private void PersistAddressBook()
    {
        AddressBookStorage.Save(_book);
    }

    private StoreEntry? SelectedStore => lstStores.SelectedItem as StoreEntry;

    private ComputerEntry? SelectedComputer =>
        lvComputers.SelectedItems.Count > 0 ? lvComputers.SelectedItems[0].Tag as ComputerEntry : null;

    private void RefreshStoresList(string? selectId = null)
    {
        var previousId = selectId ?? SelectedStore?.Id;
        lstStores.BeginUpdate();
        lstStores.Items.Clear();
        foreach (var store in _book.Stores.OrderBy(s => s.Name, StringComparer.CurrentCultureIgnoreCase))
            lstStores.Items.Add(store);
        lstStores.DisplayMember = nameof(StoreEntry.Name);
        lstStores.EndUpdate();

        if (previousId is not null)
        {
            for (var i = 0; i < lstStores.Items.Count; i++)
            {
                if (lstStores.Items[i] is StoreEntry s && s.Id == previousId)
                {
                    lstStores.SelectedIndex = i;
                    break;
                }
            }
        }

        if (lstStores.SelectedIndex < 0 && lstStores.Items.Count > 0)
            lstStores.SelectedIndex = 0;

        RefreshComputersList();
    }

    private void SetupComputerStatusIcons()
    {
        _computerStatusImages = new ImageList
        {
            ColorDepth = ColorDepth.Depth32Bit,
            ImageSize = new Size(12, 12),
        };
        _computerStatusImages.Images.Add("offline", CreateStatusDot(Color.FromArgb(148, 163, 184)));
        _computerStatusImages.Images.Add("online", CreateStatusDot(Color.FromArgb(22, 163, 74)));
        _computerStatusImages.Images.Add("unknown", CreateStatusDot(Color.FromArgb(203, 213, 225)));
        lvComputers.SmallImageList = _computerStatusImages;
    }

    private static Bitmap CreateStatusDot(Color fill)
    {
        var bmp = new Bitmap(12, 12);
        using var g = Graphics.FromImage(bmp);
        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
        g.Clear(Color.Transparent);
        using var brush = new SolidBrush(fill);
        using var pen = new Pen(Color.White, 1.5f);
        g.FillEllipse(brush, 1, 1, 9, 9);
        g.DrawEllipse(pen, 1, 1, 9, 9);
        return bmp;
    }

    private void RefreshComputersList()
    {
        lvComputers.BeginUpdate();
        lvComputers.Items.Clear();
        var store = SelectedStore;
        if (store is not null)
        {
            foreach (var pc in store.Computers.OrderBy(c => c.Name, StringComparer.CurrentCultureIgnoreCase))
            {
                var normalizedId = ClientIdStorage.Normalize(pc.ClientId);
                var isOnline = _onlineClientIds.Contains(normalizedId);
                var item = new ListViewItem(pc.Name)
                {
                    Tag = pc,
                    ImageKey = isOnline ? "online" : "offline",
                    ForeColor = isOnline
                        ? Color.FromArgb(15, 23, 42)
                        : Color.FromArgb(71, 85, 105),
                };
                item.SubItems.Add(isOnline ? "Online" : "Offline");
                item.SubItems[1].ForeColor = isOnline
                    ? Color.FromArgb(22, 163, 74)
                    : Color.FromArgb(148, 163, 184);
                item.SubItems.Add(ClientIdStorage.FormatDisplay(pc.ClientId));
                item.SubItems.Add(pc.Notes);
                lvComputers.Items.Add(item);
            }
        }
        lvComputers.EndUpdate();
    }

    private async Task RefreshOnlineStatusesAsync()
    {
        if (_onlineRefreshRunning || _isExiting || IsDisposed)
            return;

        _onlineRefreshRunning = true;
        try
        {
            if (!_client.IsConnected)
            {
                _onlineClientIds.Clear();
                RunOnUi(RefreshComputersList);
                return;
            }

            var ids = _book.Stores
                .SelectMany(s => s.Computers)
                .Select(c => c.ClientId)
                .Where(id => !string.IsNullOrWhiteSpace(id))
                .Distinct(StringComparer.Ordinal)
                .ToArray();

            var online = await _client.GetOnlineClientIdsAsync(ids);
            _onlineClientIds.Clear();
            foreach (var id in online)
                _onlineClientIds.Add(ClientIdStorage.Normalize(id));

            RunOnUi(RefreshComputersList);
        }
        catch
        {
            // Status opcional — mantém última lista conhecida
        }
        finally
        {
            _onlineRefreshRunning = false;
        }
    }

    private void lstStores_SelectedIndexChanged(object? sender, EventArgs e)
    {
        RefreshComputersList();
        _ = RefreshOnlineStatusesAsync();
    }

    private void btnAddStore_Click(object? sender, EventArgs e)
    {
        using var dialog = new InputDialog("Nova loja", "Nome da loja:");
        if (dialog.ShowDialog(this) != DialogResult.OK || string.IsNullOrWhiteSpace(dialog.Value))
            return;

        var store = new StoreEntry { Name = dialog.Value.Trim() };
        _book.Stores.Add(store);
        PersistAddressBook();
        RefreshStoresList(store.Id);
        Log($"Loja criada: {store.Name}");
    }

    private void btnRenameStore_Click(object? sender, EventArgs e)
    {
        var store = SelectedStore;
        if (store is null)
            return;

        using var dialog = new InputDialog("Renomear loja", "Nome da loja:", store.Name);
        if (dialog.ShowDialog(this) != DialogResult.OK || string.IsNullOrWhiteSpace(dialog.Value))
            return;

        store.Name = dialog.Value.Trim();
        PersistAddressBook();
        RefreshStoresList(store.Id);
    }

    private void btnDeleteStore_Click(object? sender, EventArgs e)
    {
        var store = SelectedStore;
        if (store is null)
            return;

        var confirm = MessageBox.Show(
            $"Remover a loja «{store.Name}» e todos os computadores dela?",
            "QuadeRio",
            MessageBoxButtons.YesNo,
            MessageBoxIcon.Question);
        if (confirm != DialogResult.Yes)
            return;

        _book.Stores.Remove(store);
        PersistAddressBook();
        RefreshStoresList();
        Log($"Loja removida: {store.Name}");
    }

    private void btnAddPc_Click(object? sender, EventArgs e)
    {
        var store = SelectedStore;
        if (store is null)
        {
            MessageBox.Show("Crie ou selecione uma loja primeiro.", "QuadeRio",
                MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        using var nameDialog = new InputDialog("Novo computador", "Nome do computador (ex.: Caixa 1):");
        if (nameDialog.ShowDialog(this) != DialogResult.OK || string.IsNullOrWhiteSpace(nameDialog.Value))
            return;

        using var idDialog = new InputDialog("ID do computador", "ID de 9 dígitos:", "", maskedInput: true);
        if (idDialog.ShowDialog(this) != DialogResult.OK)
            return;

        try
        {
            var id = ClientIdStorage.Normalize(idDialog.Value);
            using var notesDialog = new InputDialog("Observação (opcional)", "Observação:");
            notesDialog.ShowDialog(this);

            var pc = new ComputerEntry
            {
                Name = nameDialog.Value.Trim(),
                ClientId = id,
                Notes = notesDialog.DialogResult == DialogResult.OK ? notesDialog.Value : "",
            };
            store.Computers.Add(pc);
            PersistAddressBook();
            RefreshComputersList();
            Log($"PC adicionado em {store.Name}: {pc.Name} ({pc.ClientId})");
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "QuadeRio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }

    private void btnEditPc_Click(object? sender, EventArgs e)
    {
        var store = SelectedStore;
        var pc = SelectedComputer;
        if (store is null || pc is null)
            return;

        using var nameDialog = new InputDialog("Editar computador", "Nome:", pc.Name);
        if (nameDialog.ShowDialog(this) != DialogResult.OK || string.IsNullOrWhiteSpace(nameDialog.Value))
            return;

        using var idDialog = new InputDialog("ID do computador", "ID:", pc.ClientId, maskedInput: true);
        if (idDialog.ShowDialog(this) != DialogResult.OK)
            return;

        try
        {
            pc.Name = nameDialog.Value.Trim();
            pc.ClientId = ClientIdStorage.Normalize(idDialog.Value);

            using var notesDialog = new InputDialog("Observação", "Observação:", pc.Notes);
            if (notesDialog.ShowDialog(this) == DialogResult.OK)
                pc.Notes = notesDialog.Value;

            PersistAddressBook();
            RefreshComputersList();
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "QuadeRio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }

    private void btnDeletePc_Click(object? sender, EventArgs e)
    {
        var store = SelectedStore;
        var pc = SelectedComputer;
        if (store is null || pc is null)
            return;

        var confirm = MessageBox.Show($"Remover «{pc.Name}»?", "QuadeRio",
            MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        if (confirm != DialogResult.Yes)
            return;

        store.Computers.Remove(pc);
        PersistAddressBook();
        RefreshComputersList();
    }

    private async void btnConnectPc_Click(object? sender, EventArgs e)
    {
        await ConnectToSelectedPcAsync();
    }

    private async void lvComputers_DoubleClick(object? sender, EventArgs e)
    {
        await ConnectToSelectedPcAsync();
    }

    private async Task ConnectToSelectedPcAsync()
    {
        var pc = SelectedComputer;
        if (pc is null)
            return;

        txtRemoteId.Text = new string(pc.ClientId.Where(char.IsDigit).ToArray());
        await RequestConnectionAsync(pc.ClientId, pc.Name ?? "");
    }

    private void btnExportConfig_Click(object? sender, EventArgs e)
    {
        using var dialog = new SaveFileDialog
        {
            Title = "Exportar configuração do QuadeRio",
            Filter = "QuadeRio configuração (*.json)|*.json",
            FileName = $"quaderio-config-{DateTime.Now:yyyyMMdd}.json",
        };
        if (dialog.ShowDialog(this) != DialogResult.OK)
            return;

        try
        {
            var snapshot = ConfigurationStorage.CreateSnapshot(_book);
            ConfigurationStorage.Export(snapshot, dialog.FileName);
            RefreshConfigSummary();
            Log($"Configuração exportada: {dialog.FileName}");
            MessageBox.Show(
                "Configuração exportada com sucesso.\r\nGuarde este arquivo para restaurar em outro PC ou após formatar.",
                "QuadeRio",
                MessageBoxButtons.OK,
                MessageBoxIcon.Information);
        }
        catch (Exception ex)
        {
            MessageBox.Show($"Falha ao exportar: {ex.Message}", "QuadeRio",
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private async void btnImportConfig_Click(object? sender, EventArgs e)
    {
        using var dialog = new OpenFileDialog
        {
            Title = "Importar configuração do QuadeRio",
            Filter = "QuadeRio configuração (*.json)|*.json|Todos (*.*)|*.*",
        };
        if (dialog.ShowDialog(this) != DialogResult.OK)
            return;

        try
        {
            var config = ConfigurationStorage.Import(dialog.FileName);
            var choice = MessageBox.Show(
                "Como deseja importar?\r\n\r\nSim = substituir tudo\r\nNão = mesclar com a configuração atual\r\nCancelar = abortar",
                "Importar configuração",
                MessageBoxButtons.YesNoCancel,
                MessageBoxIcon.Question);
            if (choice == DialogResult.Cancel)
                return;

            if (choice == DialogResult.Yes)
            {
                _book = config.AddressBook;
                TrustedSupportersStorage.Save(config.TrustedSupporters);
            }
            else
            {
                MergeAddressBook(config.AddressBook);
                MergeTrustedSupporters(config.TrustedSupporters);
            }

            PersistAddressBook();
            RefreshStoresList();
            RefreshTrustedUsersList();
            RefreshConfigSummary();
            await SyncTrustedSupportersAsync();
            Log($"Configuração importada: {dialog.FileName}");
            MessageBox.Show("Importação concluída.", "QuadeRio",
                MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        catch (Exception ex)
        {
            MessageBox.Show($"Falha ao importar: {ex.Message}", "QuadeRio",
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private void MergeAddressBook(AddressBook imported)
    {
        foreach (var store in imported.Stores)
        {
            var existing = _book.Stores.FirstOrDefault(s =>
                s.Name.Equals(store.Name, StringComparison.CurrentCultureIgnoreCase));
            if (existing is null)
            {
                store.Id = Guid.NewGuid().ToString("N");
                foreach (var pc in store.Computers)
                    pc.Id = Guid.NewGuid().ToString("N");
                _book.Stores.Add(store);
                continue;
            }

            foreach (var pc in store.Computers)
            {
                if (existing.Computers.Any(c => c.ClientId == pc.ClientId))
                    continue;
                pc.Id = Guid.NewGuid().ToString("N");
                existing.Computers.Add(pc);
            }
        }
    }

    private static void MergeTrustedSupporters(IEnumerable<TrustedSupporterEntry> imported)
    {
        foreach (var user in imported)
        {
            TrustedSupportersStorage.AddOrUpdate(
                user.SupporterClientId,
                user.Name,
                user.AllowDirectConnection);
        }
    }

    private void RefreshConfigSummary()
    {
        var stores = _book.Stores.Count;
        var pcs = _book.Stores.Sum(s => s.Computers.Count);
        var users = TrustedSupportersStorage.Load().Count;
        var direct = TrustedSupportersStorage.GetDirectConnectionIds().Length;
        lblConfigSummary.Text =
            $"{stores} loja(s) · {pcs} computador(es) · {users} usuário(s) autorizado(s) · {direct} com conexão direta";
    }

    private void tabs_SelectedIndexChanged(object? sender, EventArgs e)
    {
        if (ReferenceEquals(tabs.SelectedTab, tabConfig))
            RefreshConfigSummary();
    }

    private void StartAutoReconnectLoop()
    {
        _reconnectCts?.Cancel();
        _reconnectCts?.Dispose();
        _reconnectCts = new CancellationTokenSource();
        var token = _reconnectCts.Token;

        _ = Task.Run(async () =>
        {
            const int maxDelaySeconds = 30;
            const int delayStepSeconds = 2;
            var delaySeconds = delayStepSeconds;

            while (!token.IsCancellationRequested && !_isExiting)
            {
                if (_client.IsConnected)
                {
                    try
                    {
                        await Task.Delay(5_000, token).ConfigureAwait(false);
                    }
                    catch (OperationCanceledException)
                    {
                        break;
                    }
                    continue;
                }

                try
                {
                    await ConnectToServerAsync().ConfigureAwait(false);
                    delaySeconds = delayStepSeconds;
                }
                catch (Exception ex)
                {
                    Log($"Falha ao reconectar: {ex.Message}");
                    delaySeconds = Math.Min(delaySeconds + delayStepSeconds, maxDelaySeconds);
                }

                try
                {
                    await Task.Delay(TimeSpan.FromSeconds(delaySeconds), token).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    break;
                }
            }
        }, token);
    }

    private async Task ConnectToServerAsync()
    {
        if (_isBusy || _isExiting)
            return;

        await _connectLock.WaitAsync().ConfigureAwait(false);
        try
        {
            if (_client.IsConnected)
                return;

            _isBusy = true;
            RunOnUi(() => SetStatus("Conectando...", Color.Orange));

            _client.SetServerUrl(TechnicianSessionStorage.LoadServerUrl() ?? "https://remote-support.example");
            await _client.ConnectAsync().ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            RunOnUi(() => SetStatus("Offline", Color.Gray));
            Log($"Falha ao conectar: {ex.Message}");
            throw;
        }
        finally
        {
            _isBusy = false;
            RunOnUi(() => SetButtonsEnabled(_client.IsConnected));
            _connectLock.Release();
        }
    }

    private async Task HandleConnectionRequestAsync(ConnectionRequest request)
    {
        if (TrustedSupportersStorage.AllowsDirectConnection(request.RequesterClientId))
        {
            await _client.AcceptConnectionAsync(request.RequestId, rememberDevice: false);
            Log($"Conexão direta de {request.RequesterName}.");
            return;
        }

        _tray.ShowMain();
        var isNewDevice = TrustedSupportersStorage.Find(request.RequesterClientId) is null;
        using var dialog = new AcceptDialog(request, isNewDevice);
        if (dialog.ShowDialog(this) == DialogResult.OK && dialog.Accepted)
        {
            if (dialog.TrustForFuture)
            {
                TrustedSupportersStorage.AddOrUpdate(
                    request.RequesterClientId,
                    request.RequesterName,
                    allowDirectConnection: true);
                RefreshTrustedUsersList();
                await SyncTrustedSupportersAsync();
            }

            await _client.AcceptConnectionAsync(request.RequestId, dialog.TrustForFuture);
            Log(dialog.TrustForFuture
                ? $"Você aceitou e autorizou conexão direta para {request.RequesterName}."
                : $"Você aceitou a conexão de {request.RequesterName}.");
        }
        else
        {
            await _client.RejectConnectionAsync(request.RequestId);
            Log($"Você recusou a conexão de {request.RequesterName}.");
        }
    }

    private TrustedSupporterEntry? SelectedTrustedUser =>
        lvTrustedUsers.SelectedItems.Count > 0
            ? lvTrustedUsers.SelectedItems[0].Tag as TrustedSupporterEntry
            : null;

    private void RefreshTrustedUsersList()
    {
        lvTrustedUsers.BeginUpdate();
        lvTrustedUsers.Items.Clear();
        foreach (var user in TrustedSupportersStorage.Load().OrderBy(u => u.Name, StringComparer.CurrentCultureIgnoreCase))
        {
            var item = new ListViewItem(user.Name);
            item.SubItems.Add(ClientIdStorage.FormatDisplay(user.SupporterClientId));
            item.SubItems.Add(user.AllowDirectConnection ? "Sim" : "Não");
            item.SubItems.Add(user.AddedAt.ToLocalTime().ToString("dd/MM/yyyy"));
            item.Tag = user;
            lvTrustedUsers.Items.Add(item);
        }
        lvTrustedUsers.EndUpdate();
        UpdateTrustedButtonsState();
    }

    private void UpdateTrustedButtonsState()
    {
        var selected = SelectedTrustedUser;
        btnToggleDirectTrusted.Enabled = selected is not null;
        btnRemoveTrusted.Enabled = selected is not null;
        btnToggleDirectTrusted.Text = selected?.AllowDirectConnection == true
            ? "Desativar direto"
            : "Ativar direto";
    }

    private void lvTrustedUsers_SelectedIndexChanged(object? sender, EventArgs e)
    {
        UpdateTrustedButtonsState();
    }

    private async void btnToggleDirectTrusted_Click(object? sender, EventArgs e)
    {
        var user = SelectedTrustedUser;
        if (user is null)
            return;

        var newValue = !user.AllowDirectConnection;
        TrustedSupportersStorage.AddOrUpdate(
            user.SupporterClientId,
            user.Name,
            allowDirectConnection: newValue);
        RefreshTrustedUsersList();
        await SyncTrustedSupportersAsync();
        Log(newValue
            ? $"Conexão direta ativada para {user.Name}."
            : $"Conexão direta desativada para {user.Name}.");
    }

    private async void btnRemoveTrusted_Click(object? sender, EventArgs e)
    {
        var user = SelectedTrustedUser;
        if (user is null)
            return;

        var confirm = MessageBox.Show(
            $"Remover {user.Name} da lista de usuários autorizados?",
            "QuadeRio",
            MessageBoxButtons.YesNo,
            MessageBoxIcon.Question);
        if (confirm != DialogResult.Yes)
            return;

        TrustedSupportersStorage.Remove(user.SupporterClientId);
        RefreshTrustedUsersList();
        await SyncTrustedSupportersAsync();
        Log($"Usuário removido: {user.Name}.");
    }

    private async Task SyncTrustedSupportersAsync()
    {
        try
        {
            await _client.SyncTrustedSupportersAsync();
        }
        catch (Exception ex)
        {
            Log($"Erro ao sincronizar permissões: {ex.Message}");
        }
    }

    private async void btnConnect_Click(object? sender, EventArgs e)
    {
        if (!txtRemoteId.MaskCompleted)
        {
            MessageBox.Show("Informe o ID completo com 9 dígitos (000-000-000).", "QuadeRio",
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }

        try
        {
            var remoteId = ClientIdStorage.Normalize(txtRemoteId.Text);
            await RequestConnectionAsync(remoteId);
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "QuadeRio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            SetButtonsEnabled(true);
        }
    }

    private async Task RequestConnectionAsync(string clientId, string? label = null)
    {
        if (!_client.IsConnected)
        {
            MessageBox.Show(
                "Você está offline. O QuadeRio tentará reconectar automaticamente em instantes.",
                "QuadeRio",
                MessageBoxButtons.OK,
                MessageBoxIcon.Warning);
            return;
        }

        try
        {
            SetButtonsEnabled(false);
            var display = ClientIdStorage.FormatDisplay(clientId);
            Log(label is null
                ? $"Solicitando conexão com {display}..."
                : $"Solicitando conexão com {label} ({display})...");
            await _client.RequestConnectionAsync(clientId);
            Log("Pedido enviado. Aguardando o outro PC aceitar...");
        }
        catch (Exception ex)
        {
            Log($"Erro: {ex.Message}");
            SetButtonsEnabled(true);
            MessageBox.Show(ex.Message, "QuadeRio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }

    private async void btnEndSession_Click(object? sender, EventArgs e)
    {
        await _sessionManager.StopAsync();
        await _client.EndSessionAsync();
        pnlSession.Visible = false;
        SetButtonsEnabled(true);
        Log("Sessão encerrada.");
    }

    private void btnCopyId_Click(object? sender, EventArgs e)
    {
        if (!string.IsNullOrWhiteSpace(txtYourId.Text))
        {
            Clipboard.SetText(txtYourId.Text);
            Log("ID copiado para a área de transferência.");
        }
    }

    private void btnLogout_Click(object? sender, EventArgs e)
    {
        _tray.ExitApplication();
    }

    private void SetStatus(string text, Color color)
    {
        lblStatusText.Text = text;
        lblStatusDot.ForeColor = color;
    }

    private void SetButtonsEnabled(bool enabled)
    {
        var canConnect = enabled && _client.IsConnected;
        btnConnect.Enabled = canConnect;
        btnConnectPc.Enabled = canConnect;
        txtRemoteId.Enabled = canConnect;
    }

    private void Log(string message)
    {
        FileLogger.Write(message);
    }

    private void RunOnUi(Action action)
    {
        if (InvokeRequired)
            BeginInvoke(action);
        else
            action();
    }
}
