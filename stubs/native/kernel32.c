/* Stand-in for the two Kernel32.dll calls of KmCreator: the DLL search folder,
   kept as the UTF-16 string it was set to (Mono passes CharSet.Unicode strings as UTF-16). */
#include <stdint.h>

static uint16_t dll_dir[1024];

uint32_t SetDllDirectoryW(const uint16_t *path)
{
    uint32_t n = 0;
    if (path)
        for (; path[n] && n < 1023; n++)
            dll_dir[n] = path[n];
    dll_dir[n] = 0;
    return 1;
}

uint32_t GetDllDirectoryW(uint32_t size, uint16_t *buf)
{
    uint32_t n = 0;
    while (dll_dir[n])
        n++;
    if (!buf || size <= n)
        return n + 1;
    for (uint32_t i = 0; i <= n; i++)
        buf[i] = dll_dir[i];
    return n;
}
