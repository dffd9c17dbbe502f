/* Stand-in for the shell32.dll functions that Win32Helper calls. Mono looks for it as
 * libshell32.so on LD_LIBRARY_PATH (see stubs/run.sh). There is no Windows shell here. */
#include <stdio.h>

typedef struct {
    int cbSize; unsigned fMask; void *hwnd;
    const char *lpVerb; const char *lpFile;
} SHELLEXECUTEINFO;

/* Explorer would reload its associations; nothing here caches them. */
void SHChangeNotify(int eventId, unsigned flags, void *item1, void *item2) { }

/* Reports the verb and the file that the shell was asked for. */
int ShellExecuteEx(SHELLEXECUTEINFO *info)
{
    printf("ShellExecuteEx: %s %s\n", info->lpVerb, info->lpFile);
    fflush(stdout);
    return 1;
}
