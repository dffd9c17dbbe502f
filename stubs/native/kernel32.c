/* Stand-in for the kernel32.dll functions that Win32Helper calls. Mono maps kernel32.dll to the
 * process itself, so this library is given in LD_PRELOAD (see stubs/run.sh). Strings arrive as
 * UTF-8, Windows paths with backslashes. */
#include <ctype.h>
#include <limits.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/wait.h>
#include <time.h>
#include <unistd.h>

typedef struct { void *hProcess; void *hThread; int dwProcessId; int dwThreadId; } PROCESS_INFORMATION;

static void to_slashes(char *s) { for (; *s; s++) if (*s == '\\') *s = '/'; }

/* Runs the .exe under Mono with the command line's arguments, split as Windows splits them
 * (quotes group, and are dropped). */
int CreateProcess(const char *app, const char *cmdline, void *pSec, void *tSec, int inherit,
                  unsigned flags, void *env, const char *dir, void *si, PROCESS_INFORMATION *pi)
{
    char path[PATH_MAX], args[4096], *argv[64];
    int argc = 0;
    snprintf(path, sizeof path, "%s", app);
    to_slashes(path);
    if (access(path, R_OK) != 0) return 0;
    snprintf(args, sizeof args, "%s", cmdline);
    argv[argc++] = "mono";
    argv[argc++] = path;
    for (char *p = args; *p && argc < 63;) {
        while (isspace((unsigned char)*p)) p++;
        if (!*p) break;
        char *start = p, *out = p;
        int quoted = 0;
        for (; *p && (quoted || !isspace((unsigned char)*p)); p++) {
            if (*p == '"') quoted = !quoted;
            else *out++ = *p;
        }
        if (*p) p++;
        *out = 0;
        argv[argc++] = start;
    }
    argv[argc] = NULL;
    pid_t pid = fork();
    if (pid < 0) return 0;
    if (pid == 0) {
        execvp("mono", argv);
        _exit(127);
    }
    pi->hProcess = (void *)(intptr_t)pid;
    pi->hThread = NULL;
    pi->dwProcessId = pid;
    pi->dwThreadId = 0;
    return 1;
}

/* Waits for a process that CreateProcess started: 0 when it ended, 0x102 on timeout. */
unsigned WaitForSingleObject(void *handle, unsigned ms)
{
    struct timespec step = {0, 10 * 1000 * 1000};
    for (unsigned waited = 0;; waited += 10) {
        pid_t r = waitpid((pid_t)(intptr_t)handle, NULL, WNOHANG);
        if (r > 0) return 0;
        if (r < 0) return 0xFFFFFFFF;
        if (ms != 0xFFFFFFFF && waited >= ms) return 0x102;
        nanosleep(&step, NULL);
    }
}

/* For the null module: the full path of the program's .exe, the first argument of the mono
 * command line that ends in .exe. */
unsigned GetModuleFileName(void *module, char *buf, int size)
{
    char cmdline[8192], full[PATH_MAX];
    FILE *f = fopen("/proc/self/cmdline", "rb");
    if (!f || size <= 0) return 0;
    size_t n = fread(cmdline, 1, sizeof cmdline - 1, f);
    fclose(f);
    cmdline[n] = 0;
    for (char *arg = cmdline + strlen(cmdline) + 1; arg < cmdline + n; arg += strlen(arg) + 1) {
        size_t len = strlen(arg);
        if (len > 4 && strcasecmp(arg + len - 4, ".exe") == 0 && realpath(arg, full)) {
            snprintf(buf, size, "%s", full);
            return strlen(buf);
        }
    }
    return 0;
}

void ExitProcess(unsigned code) { _exit(code); }

/* The handles that CreateProcess gives are process ids, which hold nothing to release. */
int CloseHandle(void *handle) { return handle != NULL; }
