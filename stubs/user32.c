/*
 * Stand-in for Windows' user32.dll, built into libuser32.so beside ConsoleStudio.exe so that
 * Mono on Linux finds the calls ConsoleForm and CommonLib.UsbNotification make. Only those:
 * GetWindowLong / SetWindowLong keep a value per window and index; RegisterDeviceNotification /
 * UnregisterDeviceNotification hand out and take back a handle. Nothing reaches a real desktop.
 */
#include <stdint.h>
#include <stdlib.h>

struct entry
{
    void *key;
    int index;
    int value;
    struct entry *next;
};

static struct entry *window_longs = NULL;
static struct entry *notifications = NULL;
static intptr_t last_notification = 0;

static struct entry **find(struct entry **list, void *key, int index)
{
    while (*list != NULL && ((*list)->key != key || (*list)->index != index))
        list = &(*list)->next;
    return list;
}

static struct entry *add(struct entry **list, void *key, int index)
{
    struct entry *e = calloc(1, sizeof(struct entry));
    e->key = key;
    e->index = index;
    e->next = *list;
    *list = e;
    return e;
}

int GetWindowLong(void *window, int index)
{
    struct entry *e = *find(&window_longs, window, index);
    return e != NULL ? e->value : 0;
}

int SetWindowLong(void *window, int index, int value)
{
    struct entry *e = *find(&window_longs, window, index);
    if (e == NULL)
        e = add(&window_longs, window, index);
    int previous = e->value;
    e->value = value;
    return previous;
}

void *RegisterDeviceNotification(void *recipient, void *filter, unsigned int flags)
{
    (void)recipient; (void)filter; (void)flags;
    return add(&notifications, (void *)++last_notification, 0)->key;
}

int UnregisterDeviceNotification(void *handle)
{
    struct entry **link = find(&notifications, handle, 0);
    struct entry *e = *link;
    if (e == NULL)
        return 0;
    *link = e->next;
    free(e);
    return 1;
}
