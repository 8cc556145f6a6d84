/*
 * Stand-in for the HTML Help control (hhctrl.ocx, Windows only). Utility.HtmlHelp calls
 * HtmlHelp(hwnd, file, command, data); this library records each call as one line
 * "HtmlHelp<TAB>command<TAB>data<TAB>file" in HtmlHelp.log beside itself and shows nothing.
 * Built by HtmlHelp.csproj into the install folder under the name the callers import.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdio.h>
#include <string.h>
#include <stdint.h>

static void record(const char *file, int command, intptr_t data)
{
	Dl_info info;
	char path[4096] = "HtmlHelp.log";
	if (dladdr((void *)record, &info) && info.dli_fname != NULL)
	{
		const char *slash = strrchr(info.dli_fname, '/');
		if (slash != NULL && (size_t)(slash - info.dli_fname) + 14 < sizeof(path))
			snprintf(path, sizeof(path), "%.*s/HtmlHelp.log", (int)(slash - info.dli_fname), info.dli_fname);
	}
	FILE *log = fopen(path, "a");
	if (log != NULL)
	{
		fprintf(log, "HtmlHelp\t%d\t%ld\t%s\n", command, (long)data, file != NULL ? file : "");
		fclose(log);
	}
}

void *HtmlHelp(void *hwnd, const char *file, int command, intptr_t data)
{
	record(file, command, data);
	return hwnd;
}

void *HtmlHelpA(void *hwnd, const char *file, int command, intptr_t data)
{
	record(file, command, data);
	return hwnd;
}
