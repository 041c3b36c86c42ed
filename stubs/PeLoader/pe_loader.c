/*
 * Stand-in for the Windows loader calls (kernel32.dll) the files XML builder makes to find DLLs that export
 * DllRegisterServer. Mono maps kernel32.dll to this library (Updater.Utilities.dll.config). LoadLibraryExA reads a
 * PE file's export names without running anything; GetProcAddress answers whether a name is exported (a non-null
 * pointer is only a marker, never code to call); FreeLibrary releases the names.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef struct {
    uint8_t *image;
    long size;
    uint32_t names_rva, count, sections, section_table;
} module;

static uint32_t u32(module *m, long at) { return at + 4 <= m->size ? *(uint32_t *)(m->image + at) : 0; }
static uint16_t u16(module *m, long at) { return at + 2 <= m->size ? *(uint16_t *)(m->image + at) : 0; }

/* File offset of a relative virtual address, through the section table; -1 outside every section. */
static long offset_of(module *m, uint32_t rva)
{
    for (uint32_t i = 0; i < m->sections; i++) {
        long s = m->section_table + 40 * i;
        uint32_t va = u32(m, s + 12), raw_size = u32(m, s + 16), raw = u32(m, s + 20);
        uint32_t vsize = u32(m, s + 8) > raw_size ? u32(m, s + 8) : raw_size;
        if (rva >= va && rva < va + vsize)
            return (long)raw + (rva - va);
    }
    return -1;
}

void *LoadLibraryExA(const char *path, void *reserved, uint32_t flags)
{
    FILE *file = fopen(path, "rb");
    if (!file)
        return NULL;
    module *m = calloc(1, sizeof *m);
    fseek(file, 0, SEEK_END);
    m->size = ftell(file);
    fseek(file, 0, SEEK_SET);
    m->image = malloc(m->size > 0 ? m->size : 1);
    long got = (long)fread(m->image, 1, m->size, file);
    fclose(file);
    long pe = u32(m, 0x3C);
    if (got != m->size || m->size < 64 || m->image[0] != 'M' || m->image[1] != 'Z' || u32(m, pe) != 0x00004550) {
        free(m->image);
        free(m);
        return NULL;
    }
    long optional = pe + 24;
    uint16_t magic = u16(m, optional);
    long directories = optional + (magic == 0x20B ? 112 : 96);
    m->sections = u16(m, pe + 6);
    m->section_table = optional + u16(m, pe + 20);
    long exports = offset_of(m, u32(m, directories));
    if (u32(m, directories) != 0 && exports >= 0) {
        m->count = u32(m, exports + 24);
        m->names_rva = u32(m, exports + 32);
    }
    return m;
}

void *GetProcAddress(void *handle, const char *name)
{
    module *m = handle;
    long names = offset_of(m, m->names_rva);
    for (uint32_t i = 0; names >= 0 && i < m->count; i++) {
        long at = offset_of(m, u32(m, names + 4 * i));
        if (at >= 0 && at < m->size && strncmp((char *)m->image + at, name, m->size - at) == 0)
            return m->image + at;
    }
    return NULL;
}

int FreeLibrary(void *handle)
{
    module *m = handle;
    free(m->image);
    free(m);
    return 1;
}
