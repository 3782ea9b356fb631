/*
 * Stand-in for the Windows system DLLs that the program calls (kernel32.dll and user32.dll),
 * for Mono on Linux. The calling assemblies map those DLL names to this library in their
 * .config files (dllmap).
 *
 * kernel32: the volume \\.\X: is the disk image file named by IPOD_IMAGE when X is the letter
 * in IPOD_DRIVE (E when unset); it is opened read-only and read at byte offsets. The handles
 * are plain file descriptors. GetDiskFreeSpaceEx answers from statvfs.
 * user32: this desktop has no system menu, so GetSystemMenu gives none.
 */
#include <ctype.h>
#include <fcntl.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <sys/statvfs.h>
#include <unistd.h>

#define INVALID_HANDLE_VALUE ((intptr_t)-1)
#define IOCTL_DISK_GET_DRIVE_GEOMETRY_EX 0x700A0
#define FSCTL_LOCK_VOLUME 0x00090018
#define FSCTL_UNLOCK_VOLUME 0x0009001c
#define SECTOR_SIZE 512
#define FIXED_MEDIA 12

intptr_t CreateFile(const char *name, uint32_t access, uint32_t share, void *security,
                    uint32_t disposition, int32_t flags, void *template_file)
{
    const char *drive = getenv("IPOD_DRIVE");
    const char *image = getenv("IPOD_IMAGE");
    char letter = (drive && *drive) ? drive[0] : 'E';

    if (!image || strlen(name) != 6 || strncmp(name, "\\\\.\\", 4) != 0 || name[5] != ':'
        || toupper((unsigned char)name[4]) != toupper((unsigned char)letter))
        return INVALID_HANDLE_VALUE;
    int fd = open(image, O_RDONLY);
    return fd < 0 ? INVALID_HANDLE_VALUE : fd;
}

uint32_t SetFilePointer(intptr_t file, int32_t distance, int32_t *distance_high, uint32_t method)
{
    int64_t move = distance_high ? ((int64_t)*distance_high << 32) | (uint32_t)distance : distance;
    off_t position = lseek((int)file, (off_t)move, (int)method);
    if (position >= 0 && distance_high)
        *distance_high = (int32_t)((int64_t)position >> 32);
    return position < 0 ? 0xffffffffu : (uint32_t)position;
}

int32_t ReadFile(intptr_t file, void *buffer, uint32_t count, uint32_t *read_count, void *overlapped)
{
    uint32_t total = 0;
    while (total < count) {
        ssize_t n = read((int)file, (char *)buffer + total, count - total);
        if (n < 0)
            return 0;
        if (n == 0)
            break;
        total += (uint32_t)n;
    }
    if (read_count)
        *read_count = total;
    return 1;
}

/* The geometry is DISK_GEOMETRY (Cylinders, MediaType, TracksPerCylinder, SectorsPerTrack,
 * BytesPerSector) followed by DiskSize, as DiskGeometryEX.cs lays it out. */
struct disk_geometry_ex {
    int64_t cylinders;
    int32_t media_type;
    uint32_t tracks_per_cylinder;
    uint32_t sectors_per_track;
    uint32_t bytes_per_sector;
    int64_t disk_size;
};

int32_t DeviceIoControl(intptr_t device, int32_t code, void *in, int32_t in_size, void *out,
                        int32_t out_size, int32_t *returned, void *overlapped)
{
    if (returned)
        *returned = 0;
    if (code == FSCTL_LOCK_VOLUME || code == FSCTL_UNLOCK_VOLUME)
        return 1;
    struct stat st;
    if (code != IOCTL_DISK_GET_DRIVE_GEOMETRY_EX || out_size < (int32_t)sizeof(struct disk_geometry_ex)
        || fstat((int)device, &st) != 0)
        return 0;
    struct disk_geometry_ex geometry = {0};
    geometry.media_type = FIXED_MEDIA;
    geometry.tracks_per_cylinder = 1;
    geometry.sectors_per_track = 1;
    geometry.bytes_per_sector = SECTOR_SIZE;
    geometry.cylinders = st.st_size / SECTOR_SIZE;
    geometry.disk_size = st.st_size;
    memcpy(out, &geometry, sizeof geometry);
    if (returned)
        *returned = sizeof geometry;
    return 1;
}

uint32_t CloseHandle(intptr_t handle)
{
    return close((int)handle) == 0;
}

int32_t GetDiskFreeSpaceEx(const char *directory, uint64_t *free_available, uint64_t *total,
                           uint64_t *total_free)
{
    struct statvfs fs;
    if (statvfs(directory, &fs) != 0)
        return 0;
    *free_available = (uint64_t)fs.f_bavail * fs.f_frsize;
    *total = (uint64_t)fs.f_blocks * fs.f_frsize;
    *total_free = (uint64_t)fs.f_bfree * fs.f_frsize;
    return 1;
}

intptr_t GetSystemMenu(intptr_t window, int32_t revert)
{
    return 0;
}
