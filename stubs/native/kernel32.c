/* Stand-in for the one kernel32 call the benchmark library makes off Windows:
   GetDiskFreeSpaceEx, answered from statvfs. */
#include <stdint.h>
#include <sys/statvfs.h>

int GetDiskFreeSpaceEx(const char *path, uint64_t *available, uint64_t *total, uint64_t *free)
{
    struct statvfs fs;
    if (statvfs(path, &fs) != 0)
        return 0;
    *available = (uint64_t)fs.f_bavail * fs.f_frsize;
    *total = (uint64_t)fs.f_blocks * fs.f_frsize;
    *free = (uint64_t)fs.f_bfree * fs.f_frsize;
    return 1;
}
