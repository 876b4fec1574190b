/*
 * Centralizes the WinForms look: shared colors, helpers that restyle an existing Button in place,
 * and a builder for a docked header panel. Each Apply method sets a flat style, normal and hover
 * colors, a hand cursor and a new Font instance. It also turns off UseVisualStyleBackColor so the
 * chosen BackColor is drawn. All Apply methods except the secondary style also set a pressed
 * color. Calling several helpers on one button leaves the last call's settings.
 */
using System.Drawing;
using System.Windows.Forms;

namespace JalveNor.Services;

internal static class UiStyles
{
    public static readonly Color HeaderBackground = Color.FromArgb(15, 23, 42);
    public static readonly Color Accent = Color.FromArgb(14, 165, 233);
    /// <summary>
    /// Primary buttons share the accent color, so they match the header's accent bar.
    /// </summary>
    public static readonly Color PrimaryButton = Color.FromArgb(14, 165, 233);
    public static readonly Color PrimaryButtonHover = Color.FromArgb(56, 189, 248);
    public static readonly Color DangerButton = Color.FromArgb(220, 38, 38);
    public static readonly Color DangerButtonHover = Color.FromArgb(239, 68, 68);
    public static readonly Color MutedText = Color.FromArgb(100, 116, 139);
    public static readonly Color CardBorder = Color.FromArgb(226, 232, 240);

    public static void ApplyPrimaryButton(Button button)
    {
        button.FlatStyle = FlatStyle.Flat;
        button.FlatAppearance.BorderSize = 0;
        button.BackColor = PrimaryButton;
        button.ForeColor = Color.White;
        button.Font = new Font("Segoe UI Semibold", 9F, FontStyle.Bold);
        button.Cursor = Cursors.Hand;
        button.FlatAppearance.MouseOverBackColor = PrimaryButtonHover;
        button.FlatAppearance.MouseDownBackColor = Color.FromArgb(2, 132, 199);
        button.UseVisualStyleBackColor = false;
    }

    public static void ApplyDangerButton(Button button)
    {
        button.FlatStyle = FlatStyle.Flat;
        button.FlatAppearance.BorderSize = 0;
        button.BackColor = DangerButton;
        button.ForeColor = Color.White;
        button.Font = new Font("Segoe UI Semibold", 9F, FontStyle.Bold);
        button.Cursor = Cursors.Hand;
        button.FlatAppearance.MouseOverBackColor = DangerButtonHover;
        button.FlatAppearance.MouseDownBackColor = Color.FromArgb(185, 28, 28);
        button.UseVisualStyleBackColor = false;
    }

    public static void ApplySecondaryButton(Button button)
    {
        button.FlatStyle = FlatStyle.Flat;
        // Unlike the filled styles, this one draws a 1-pixel CardBorder outline on a white
        // background. MouseDownBackColor is not set, so it stays whatever the button already had.
        button.FlatAppearance.BorderSize = 1;
        button.FlatAppearance.BorderColor = CardBorder;
        button.BackColor = Color.White;
        button.ForeColor = Color.FromArgb(30, 41, 59);
        button.Font = new Font("Segoe UI", 9F);
        button.Cursor = Cursors.Hand;
        button.FlatAppearance.MouseOverBackColor = Color.FromArgb(248, 250, 252);
        button.UseVisualStyleBackColor = false;
    }

    // ヘッダー上の「終了」専用ボタン。白背景に白ボーダーでは視認性が低いため、
    // ダークヘッダー上で明示的に目立つスレート調のボタンを提供する。
    public static void ApplyHeaderExitButton(Button button)
    {
        button.FlatStyle = FlatStyle.Flat;
        button.FlatAppearance.BorderSize = 0;
        button.BackColor = Color.FromArgb(51, 65, 85);
        button.ForeColor = Color.White;
        button.Font = new Font("Segoe UI Semibold", 9F, FontStyle.Bold);
        button.Cursor = Cursors.Hand;
        button.FlatAppearance.MouseOverBackColor = Color.FromArgb(71, 85, 105);
        button.FlatAppearance.MouseDownBackColor = Color.FromArgb(30, 41, 59);
        button.UseVisualStyleBackColor = false;
    }

    /// <summary>
    /// Green filled variant built the same way as ApplyPrimaryButton; its colors are inline rather
    /// than named fields.
    /// </summary>
    public static void ApplySuccessButton(Button button)
    {
        button.FlatStyle = FlatStyle.Flat;
        button.FlatAppearance.BorderSize = 0;
        button.BackColor = Color.FromArgb(22, 163, 74);
        button.ForeColor = Color.White;
        button.Font = new Font("Segoe UI Semibold", 9F, FontStyle.Bold);
        button.Cursor = Cursors.Hand;
        button.FlatAppearance.MouseOverBackColor = Color.FromArgb(34, 197, 94);
        button.FlatAppearance.MouseDownBackColor = Color.FromArgb(21, 128, 61);
        button.UseVisualStyleBackColor = false;
    }

    /// <summary>
    /// The returned panel docks to the top of whichever container the caller adds it to; height
    /// defaults to 58 pixels.
    /// </summary>
    public static Panel CreateHeader(string title, int height = 58)
    {
        var header = new Panel
        {
            Dock = DockStyle.Top,
            Height = height,
            BackColor = HeaderBackground
        };

        // Docks at the top inside the header, forming a 3-pixel accent strip along its upper edge.
        var accentBar = new Panel
        {
            Dock = DockStyle.Top,
            Height = 3,
            BackColor = Accent
        };

        // Positioned absolutely rather than docked, so the title stays at x 18, y 22 whatever
        // height is passed, below the 3-pixel accent bar.
        var titleLabel = new Label
        {
            Text = title,
            ForeColor = Color.White,
            Font = new Font("Segoe UI Semibold", 12F, FontStyle.Bold),
            AutoSize = true,
            Location = new Point(18, 22)
        };

        // The accent bar takes part in docking layout and the title does not, so adding them in
        // this order does not shift the title.
        header.Controls.Add(accentBar);
        header.Controls.Add(titleLabel);
        return header;
    }
}
