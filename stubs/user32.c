/* Stand-in for Windows' user32.dll where there is none (the real one is used on Windows): it holds only
   the two calls Program makes. This host has no console window, so FindWindow finds none. */
#include <stddef.h>

void *FindWindow(const char *className, const char *windowName)
{
    return NULL;
}

int ShowWindow(void *window, unsigned int command)
{
    return 0;
}
