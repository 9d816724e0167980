/* Stand-in for the functions of the Windows AVI file library (avifil32.dll) the slide show's movie
 * writer calls: it writes an uncompressed AVI (RIFF 'AVI ', one video stream of DIB frames, an
 * idx1 index). Compressed streams are the source stream itself (frames stay uncompressed). */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef struct {
    uint32_t offset, size;
} frame_entry;

typedef struct {
    FILE *out;
    uint32_t scale, rate, type, handler;
    int32_t quality;
    unsigned char format[40];
    int has_format;
    frame_entry *frames;
    uint32_t count, capacity, max_size;
    uint32_t movi_size;
} avi_file;

typedef struct {
    avi_file *file;
} avi_stream;

#define HEADER_SIZE 224u /* RIFF + hdrl (avih, strl: strh, strf) + LIST movi header */

static void put32(FILE *f, uint32_t v) { unsigned char b[4] = { v, v >> 8, v >> 16, v >> 24 }; fwrite(b, 1, 4, f); }
static void put16(FILE *f, uint16_t v) { unsigned char b[2] = { v, v >> 8 }; fwrite(b, 1, 2, f); }
static void putcc(FILE *f, const char *cc) { fwrite(cc, 1, 4, f); }
static uint32_t get32(const unsigned char *p) { return p[0] | (p[1] << 8) | (p[2] << 16) | ((uint32_t)p[3] << 24); }

void AVIFileInit(void) {}
void AVIFileExit(void) {}

/* fileName is UTF-16; the path is written back as UTF-8. */
int AVIFileOpen(void **handle, const uint16_t *fileName, int mode, void *clsid)
{
    char path[4096];
    size_t n = 0;
    for (; *fileName && n + 4 < sizeof path; fileName++) {
        uint32_t c = *fileName;
        if (c >= 0xD800 && c <= 0xDBFF && fileName[1] >= 0xDC00 && fileName[1] <= 0xDFFF) {
            c = 0x10000 + ((c - 0xD800) << 10) + (fileName[1] - 0xDC00);
            fileName++;
        }
        if (c < 0x80) path[n++] = (char)c;
        else if (c < 0x800) { path[n++] = 0xC0 | (c >> 6); path[n++] = 0x80 | (c & 0x3F); }
        else if (c < 0x10000) { path[n++] = 0xE0 | (c >> 12); path[n++] = 0x80 | ((c >> 6) & 0x3F); path[n++] = 0x80 | (c & 0x3F); }
        else { path[n++] = 0xF0 | (c >> 18); path[n++] = 0x80 | ((c >> 12) & 0x3F); path[n++] = 0x80 | ((c >> 6) & 0x3F); path[n++] = 0x80 | (c & 0x3F); }
    }
    path[n] = 0;
    avi_file *file = calloc(1, sizeof *file);
    if (!file) return -1;
    file->out = fopen(path, "wb");
    if (!file->out) { free(file); return -1; }
    /* The headers are written when the file is released; their room is kept here. */
    static const unsigned char zeros[HEADER_SIZE];
    fwrite(zeros, 1, HEADER_SIZE, file->out);
    *handle = file;
    return 0;
}

int AVIFileCreateStream(void *handle, void **stream, const unsigned char *info)
{
    avi_file *file = handle;
    avi_stream *s = calloc(1, sizeof *s);
    if (!file || !s) return -1;
    file->type = get32(info);
    file->handler = get32(info + 4);
    file->scale = get32(info + 20);
    file->rate = get32(info + 24);
    file->quality = (int32_t)get32(info + 40);
    s->file = file;
    *stream = s;
    return 0;
}

int AVIMakeCompressedStream(void **compressed, void *source, const void *options, void *clsid)
{
    avi_stream *s = calloc(1, sizeof *s);
    if (!source || !s) return -1;
    s->file = ((avi_stream *)source)->file;
    *compressed = s;
    return 0;
}

int AVIStreamSetFormat(void *stream, int position, const unsigned char *format, int size)
{
    avi_file *file = ((avi_stream *)stream)->file;
    memset(file->format, 0, sizeof file->format);
    memcpy(file->format, format, size < 40 ? size : 40);
    file->has_format = 1;
    return 0;
}

int AVIStreamWrite(void *stream, int start, int samples, const void *buffer, int size, int flags, void *samplesWritten, void *bytesWritten)
{
    avi_file *file = ((avi_stream *)stream)->file;
    if (file->count == file->capacity) {
        uint32_t capacity = file->capacity ? file->capacity * 2 : 64;
        frame_entry *frames = realloc(file->frames, capacity * sizeof *frames);
        if (!frames) return -1;
        file->frames = frames;
        file->capacity = capacity;
    }
    /* idx1 offsets count from the 'movi' word. */
    file->frames[file->count].offset = 4 + file->movi_size;
    file->frames[file->count].size = (uint32_t)size;
    file->count++;
    putcc(file->out, "00db");
    put32(file->out, (uint32_t)size);
    if (fwrite(buffer, 1, size, file->out) != (size_t)size) return -1;
    if (size & 1) fputc(0, file->out);
    file->movi_size += 8 + size + (size & 1);
    if ((uint32_t)size > file->max_size) file->max_size = size;
    return 0;
}

int AVIStreamRelease(void *stream)
{
    free(stream);
    return 0;
}

int AVIFileRelease(void *handle)
{
    avi_file *file = handle;
    if (!file) return 0;
    FILE *f = file->out;
    uint32_t width = get32(file->format + 4), height = get32(file->format + 8);
    uint32_t i, idx_size = file->count * 16;

    putcc(f, "idx1"); put32(f, idx_size);
    for (i = 0; i < file->count; i++) {
        putcc(f, "00db"); put32(f, 0x10); put32(f, file->frames[i].offset); put32(f, file->frames[i].size);
    }
    uint32_t total = HEADER_SIZE + file->movi_size + 8 + idx_size;

    fseek(f, 0, SEEK_SET);
    putcc(f, "RIFF"); put32(f, total - 8); putcc(f, "AVI ");
    putcc(f, "LIST"); put32(f, 192); putcc(f, "hdrl");
    putcc(f, "avih"); put32(f, 56);
    put32(f, file->rate ? (uint32_t)(1000000.0 * file->scale / file->rate) : 1000000); /* microseconds a frame */
    put32(f, file->rate && file->scale ? file->max_size * (file->rate / file->scale) : 0);
    put32(f, 0);
    put32(f, 0x10); /* has an index */
    put32(f, file->count);
    put32(f, 0);
    put32(f, 1);
    put32(f, file->max_size);
    put32(f, width); put32(f, height);
    put32(f, 0); put32(f, 0); put32(f, 0); put32(f, 0);
    putcc(f, "LIST"); put32(f, 116); putcc(f, "strl");
    putcc(f, "strh"); put32(f, 56);
    put32(f, file->type); put32(f, file->handler);
    put32(f, 0); put16(f, 0); put16(f, 0);
    put32(f, 0);
    put32(f, file->scale); put32(f, file->rate);
    put32(f, 0); put32(f, file->count);
    put32(f, file->max_size);
    put32(f, (uint32_t)file->quality);
    put32(f, 0);
    put16(f, 0); put16(f, 0); put16(f, (uint16_t)width); put16(f, (uint16_t)height);
    putcc(f, "strf"); put32(f, 40);
    fwrite(file->format, 1, 40, f);
    putcc(f, "LIST"); put32(f, 4 + file->movi_size); putcc(f, "movi");

    int failed = ferror(f);
    fclose(f);
    free(file->frames);
    free(file);
    return failed ? -1 : 0;
}
