/*
 * Stand-in for the Win32 profile API of kernel32.dll (GetPrivateProfileString,
 * WritePrivateProfileString) under Mono on Linux. Built as libkernel32.so beside the exe.
 * Strings arrive as UTF-8; a backslash in a path is a separator, as on Windows.
 * Sections and keys match without regard to case; a NULL value deletes the key.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>

static char *fix_path(const char *path)
{
    char *p = strdup(path);
    for (char *c = p; *c; c++)
        if (*c == '\\')
            *c = '/';
    return p;
}

static char *read_all(const char *path)
{
    char *fixed = fix_path(path);
    FILE *f = fopen(fixed, "rb");
    free(fixed);
    if (!f)
        return NULL;
    fseek(f, 0, SEEK_END);
    long n = ftell(f);
    fseek(f, 0, SEEK_SET);
    char *buf = malloc(n + 1);
    buf[fread(buf, 1, n, f)] = 0;
    fclose(f);
    return buf;
}

static char *trim(char *s)
{
    while (isspace((unsigned char)*s))
        s++;
    char *e = s + strlen(s);
    while (e > s && isspace((unsigned char)e[-1]))
        *--e = 0;
    return s;
}

/* Copies the line into buf and reports "[section]" (returns 1) or "key=value" (returns 2). */
static int parse_line(const char *line, size_t len, char *buf, char **name, char **value)
{
    memcpy(buf, line, len);
    buf[len] = 0;
    char *t = trim(buf);
    if (*t == '[') {
        char *end = strchr(t, ']');
        if (end)
            *end = 0;
        *name = trim(t + 1);
        return 1;
    }
    char *eq = strchr(t, '=');
    if (!eq || *t == ';')
        return 0;
    *eq = 0;
    *name = trim(t);
    *value = trim(eq + 1);
    return 2;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def,
                            char *ret, int size, const char *path)
{
    const char *found = def ? def : "";
    char *text = read_all(path);
    char *copy = NULL;
    if (text) {
        int in_section = 0;
        char *line = text;
        while (*line) {
            size_t len = strcspn(line, "\n");
            char *buf = malloc(len + 1), *name, *value;
            int kind = parse_line(line, len, buf, &name, &value);
            if (kind == 1)
                in_section = strcasecmp(name, section) == 0;
            else if (kind == 2 && in_section && strcasecmp(name, key) == 0 && !copy)
                copy = strdup(value);
            free(buf);
            line += len + (line[len] ? 1 : 0);
        }
        free(text);
    }
    if (copy)
        found = copy;
    int n = 0;
    if (size > 0) {
        strncpy(ret, found, size - 1);
        ret[size - 1] = 0;
        n = strlen(ret);
    }
    free(copy);
    return n;
}

long WritePrivateProfileString(const char *section, const char *key, const char *val, const char *path)
{
    char *text = read_all(path);
    if (!text)
        text = strdup("");
    size_t cap = strlen(text) + strlen(section) + (key ? strlen(key) : 0) + (val ? strlen(val) : 0) + 16;
    char *out = malloc(cap);
    size_t used = 0;
    int in_section = 0, section_seen = 0, written = 0;
    char *line = text;
#define EMIT(...) used += sprintf(out + used, __VA_ARGS__)
    while (*line) {
        size_t len = strcspn(line, "\n");
        char *buf = malloc(len + 1), *name, *value;
        int kind = parse_line(line, len, buf, &name, &value);
        int keep = 1;
        if (kind == 1) {
            if (in_section && !written && key && val) {
                EMIT("%s=%s\n", key, val);
                written = 1;
            }
            in_section = strcasecmp(name, section) == 0;
            section_seen |= in_section;
            if (in_section && !key)
                keep = 0;
        } else if (in_section) {
            if (!key)
                keep = 0;
            else if (kind == 2 && strcasecmp(name, key) == 0) {
                keep = 0;
                if (val && !written) {
                    EMIT("%s=%s\n", key, val);
                    written = 1;
                }
            }
        }
        if (keep) {
            memcpy(out + used, line, len);
            used += len;
            out[used++] = '\n';
        }
        free(buf);
        line += len + (line[len] ? 1 : 0);
    }
    if (key && val && !written) {
        if (!section_seen)
            EMIT("[%s]\n", section);
        EMIT("%s=%s\n", key, val);
    }
    out[used] = 0;
    char *fixed = fix_path(path);
    FILE *f = fopen(fixed, "wb");
    free(fixed);
    long ok = 0;
    if (f) {
        ok = fwrite(out, 1, used, f) == used;
        fclose(f);
    }
    free(out);
    free(text);
    return ok;
}
