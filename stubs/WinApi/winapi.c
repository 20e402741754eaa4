/*
 * Stands in for the parts of Windows' kernel32 and user32 that the product calls through
 * DllImport, so the code runs unchanged under Mono on Linux (winapi.dll.config maps the DLL
 * names here). The INI functions do the real work on INI files, with section and key names
 * case-insensitive; the window functions are plain answers: no hook is set, no message changes
 * anything.
 */
#define _GNU_SOURCE
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>
#include <unistd.h>
#include <sys/syscall.h>

typedef struct { char *text; } line_t;
typedef struct { line_t *lines; int count; } ini_t;

static char *trim(char *s)
{
	char *e;
	while (isspace((unsigned char)*s)) s++;
	e = s + strlen(s);
	while (e > s && isspace((unsigned char)e[-1])) *--e = 0;
	return s;
}

/* Opens a Windows path: a backslash is a folder separator there. */
static FILE *open_path(const char *path, const char *mode)
{
	char name[4096], *p;
	snprintf(name, sizeof name, "%s", path ? path : "");
	for (p = name; *p; p++) if (*p == '\\') *p = '/';
	return fopen(name, mode);
}

static void ini_load(ini_t *ini, const char *path)
{
	FILE *f = open_path(path, "r");
	char *buf = NULL;
	size_t cap = 0;
	ssize_t n;
	ini->lines = NULL;
	ini->count = 0;
	if (!f) return;
	while ((n = getline(&buf, &cap, f)) >= 0) {
		while (n > 0 && (buf[n - 1] == '\n' || buf[n - 1] == '\r')) buf[--n] = 0;
		ini->lines = realloc(ini->lines, sizeof(line_t) * (ini->count + 1));
		ini->lines[ini->count++].text = strdup(buf);
	}
	free(buf);
	fclose(f);
}

static void ini_free(ini_t *ini)
{
	int i;
	for (i = 0; i < ini->count; i++) free(ini->lines[i].text);
	free(ini->lines);
}

/* Section name of a "[name]" line, or NULL. */
static int section_is(const char *text, const char *name)
{
	char copy[1024], *t, *e;
	snprintf(copy, sizeof copy, "%s", text);
	t = trim(copy);
	if (*t != '[') return 0;
	e = strchr(t, ']');
	if (!e) return 0;
	*e = 0;
	return name == NULL || strcasecmp(trim(t + 1), name) == 0;
}

/* Key of a "key=value" line into out; returns a pointer to the value in text, or NULL. */
static const char *key_of(const char *text, char *out, size_t size)
{
	const char *eq = strchr(text, '=');
	char copy[1024];
	size_t len;
	if (!eq || section_is(text, NULL)) return NULL;
	len = (size_t)(eq - text) < sizeof copy - 1 ? (size_t)(eq - text) : sizeof copy - 1;
	memcpy(copy, text, len);
	copy[len] = 0;
	snprintf(out, size, "%s", trim(copy));
	if (*out == ';' || *out == 0) return NULL;
	return eq + 1;
}

/* Copies a list of strings, each ended by a null, into buf; the list ends with a second null. */
static unsigned list_put(char *buf, unsigned size, unsigned used, const char *item)
{
	size_t len = strlen(item);
	if (size < 2) return used;
	if (used + len + 2 > size) len = size - used > 2 ? size - used - 2 : 0;
	memcpy(buf + used, item, len);
	used += len;
	buf[used++] = 0;
	buf[used] = 0;
	return used;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def, char *ret, int size, const char *path)
{
	ini_t ini;
	int i, in = 0, found = 0;
	unsigned used = 0;
	char name[1024], value[4096];
	if (!ret || size <= 0) return 0;
	ret[0] = 0;
	if (size > 1) ret[1] = 0;
	ini_load(&ini, path);
	for (i = 0; i < ini.count; i++) {
		const char *text = ini.lines[i].text, *v;
		if (section_is(text, NULL)) {
			in = section != NULL && section_is(text, section);
			if (section == NULL) {
				char copy[1024], *t;
				snprintf(copy, sizeof copy, "%s", text);
				t = trim(copy) + 1;
				*strchr(t, ']') = 0;
				used = list_put(ret, size, used, trim(t));
			}
			continue;
		}
		if (!in || !(v = key_of(text, name, sizeof name))) continue;
		if (key == NULL) {
			used = list_put(ret, size, used, name);
		} else if (strcasecmp(name, key) == 0) {
			snprintf(value, sizeof value, "%s", v);
			snprintf(ret, size, "%s", trim(value));
			found = 1;
			break;
		}
	}
	ini_free(&ini);
	if (section == NULL || key == NULL) return used > 0 ? (int)used : 0;
	if (!found) snprintf(ret, size, "%s", def ? def : "");
	return (int)strlen(ret);
}

unsigned GetPrivateProfileSection(const char *section, char *ret, unsigned size, const char *path)
{
	ini_t ini;
	int i, in = 0;
	unsigned used = 0;
	char name[1024];
	if (!ret || size == 0) return 0;
	ret[0] = 0;
	if (size > 1) ret[1] = 0;
	ini_load(&ini, path);
	for (i = 0; i < ini.count; i++) {
		const char *text = ini.lines[i].text;
		if (section_is(text, NULL)) { in = section_is(text, section); continue; }
		if (in && key_of(text, name, sizeof name)) used = list_put(ret, size, used, text);
	}
	ini_free(&ini);
	return used;
}

int WritePrivateProfileString(const char *section, const char *key, const char *val, const char *path)
{
	ini_t ini;
	FILE *f;
	int i, in = 0, done = 0;
	char name[1024];
	if (!section) return 0;
	ini_load(&ini, path);
	f = open_path(path, "w");
	if (!f) { ini_free(&ini); return 0; }
	for (i = 0; i < ini.count; i++) {
		const char *text = ini.lines[i].text;
		if (section_is(text, NULL)) {
			if (in && !done && key && val) { fprintf(f, "%s=%s\n", key, val); done = 1; }
			in = section_is(text, section);
			if (in && !key) continue; /* no key: the whole section goes */
			fprintf(f, "%s\n", text);
			continue;
		}
		if (in && !key) continue;
		if (in && key && key_of(text, name, sizeof name) && strcasecmp(name, key) == 0) {
			if (val && !done) fprintf(f, "%s=%s\n", name, val); /* the key keeps its spelling */
			done = 1;
			continue;
		}
		fprintf(f, "%s\n", text);
	}
	if (!done && key && val) {
		if (!in) fprintf(f, "[%s]\n", section);
		fprintf(f, "%s=%s\n", key, val);
	}
	fclose(f);
	ini_free(&ini);
	return 1;
}

unsigned GetCurrentThreadId(void) { return (unsigned)syscall(SYS_gettid); }

/* user32: window plumbing with nothing behind it. */
long SendMessage(void *hwnd, int msg, long wparam, void *lparam) { return 0; }
int SetForegroundWindow(void *hwnd) { return 0; }
int ShowWindow(void *hwnd, int cmd) { return 0; }
int IsIconic(void *hwnd) { return 0; }
int AnimateWindow(void *hwnd, int msec, int flags) { return 1; }
int SetWindowsHookEx(int id, void *proc, void *instance, int thread) { return 0; }
int UnhookWindowsHookEx(int hook) { return 0; }
int CallNextHookEx(int hook, int code, void *wparam, void *lparam) { return 0; }
int SetDlgItemText(void *hwnd, int item, const char *text) { return 0; }
