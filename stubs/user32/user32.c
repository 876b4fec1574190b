/* Stand-in for the Windows user32 input calls (mouse_event, keybd_event) on this machine: it prints each call and its arguments to stderr. */
#include <stdint.h>
#include <stdio.h>

void mouse_event(uint32_t flags, uint32_t dx, uint32_t dy, uint32_t data, uintptr_t extra)
{
    fprintf(stderr, "mouse_event flags=0x%04x dx=%u dy=%u data=%d extra=%lu\n", flags, dx, dy, (int32_t)data, (unsigned long)extra);
}

void keybd_event(uint8_t vk, uint8_t scan, uint32_t flags, uintptr_t extra)
{
    fprintf(stderr, "keybd_event vk=0x%02x scan=%u flags=0x%x extra=%lu\n", vk, scan, flags, (unsigned long)extra);
}
