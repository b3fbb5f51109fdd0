/* Stand-in for shell32.dll ShellExecuteExW: this machine registers no document classes or verbs,
   so every request ends as Windows ends one without an association (SE_ERR_NOASSOC, FALSE). */
#include <stdint.h>
#include <stddef.h>

typedef struct {
    uint32_t cbSize, fMask;
    void *hwnd;
    const uint16_t *lpVerb, *lpFile, *lpParameters, *lpDirectory;
    int32_t nShow;
    void *hInstApp;
} shell_execute_info_t;

int32_t ShellExecuteExW(shell_execute_info_t *info)
{
    if (info)
        info->hInstApp = (void *)(intptr_t)31;   /* SE_ERR_NOASSOC */
    return 0;
}
