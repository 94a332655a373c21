/*
 * Stand-in for the game engine's file system, the native code that SelectMapName's Module binds
 * (InitGameFileSys, GetGameFileList). The engine itself can't be had; this lists real files from
 * the disk, under a base folder that is the working directory at InitGameFileSys, as the
 * engine's default base path is. Built by SelectMapName into libgamefilesys.so.
 */
#include <dirent.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <unistd.h>

static char basePath[4096] = ".";

void InitGameFileSys(void)
{
	if (getcwd(basePath, sizeof(basePath)) == NULL)
		strcpy(basePath, ".");
}

static void AddFiles(const char *folder, const char *relative, const char *extension, int wantSubfolders,
	char ***list, int *count, int *capacity)
{
	DIR *dir = opendir(folder);
	struct dirent *entry;
	size_t extLength = strlen(extension);

	if (dir == NULL)
		return;
	while ((entry = readdir(dir)) != NULL)
	{
		char path[4096], name[4096];
		struct stat info;
		size_t length = strlen(entry->d_name);

		if (strcmp(entry->d_name, ".") == 0 || strcmp(entry->d_name, "..") == 0)
			continue;
		snprintf(path, sizeof(path), "%s/%s", folder, entry->d_name);
		snprintf(name, sizeof(name), "%s%s%s", relative, *relative ? "/" : "", entry->d_name);
		if (stat(path, &info) != 0)
			continue;
		if (S_ISDIR(info.st_mode))
		{
			if (wantSubfolders)
				AddFiles(path, name, extension, wantSubfolders, list, count, capacity);
		}
		else if (length >= extLength && strcmp(entry->d_name + length - extLength, extension) == 0)
		{
			if (*count == *capacity)
			{
				*capacity = *capacity * 2 + 16;
				*list = realloc(*list, *capacity * sizeof(char *));
			}
			(*list)[(*count)++] = strdup(name);
		}
	}
	closedir(dir);
}

/* Returns the files under <base>/<directory> whose names end in extension, each relative to
   directory, as a malloc'd array of malloc'd strings; their number goes to *count. */
char **GetGameFileList(const char *directory, const char *extension, int wantSubfolders, int *count)
{
	char folder[4096];
	char **list = NULL;
	int capacity = 0;

	*count = 0;
	snprintf(folder, sizeof(folder), "%s/%s", basePath, directory);
	AddFiles(folder, "", extension, wantSubfolders, &list, count, &capacity);
	return list;
}
