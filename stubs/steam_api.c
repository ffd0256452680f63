/*
 * A plain stand-in for the native Steam library (Steam_api), which comes with the Steam client and
 * is not on these machines. It is not the real library: it exports only the functions that SteamTest
 * calls, so that the program's own code runs. Items are kept in items.txt in the folder that
 * STEAM_STUB_DIR names, written after each change; every call completes at once.
 */
#include <inttypes.h>
#include <stdbool.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

enum { RESULT_OK = 1, RESULT_FILE_NOT_FOUND = 9 };
enum { FAILURE_NONE = -1, FAILURE_INVALID_HANDLE = 2, FAILURE_MISMATCHED_CALLBACK = 3 };
enum { MAX_ITEMS = 1024, MAX_HANDLES = 64, TEXT = 1024 };
enum { TITLE, CONTENT, PREVIEW };

typedef struct { uint64_t id; int subscribed; char title[TEXT], content[TEXT], preview[TEXT], note[TEXT]; } Item;
typedef struct { uint64_t id; char *staged[3]; } Update;
typedef struct { int callback, size, reason; unsigned char data[24]; } Call;

/* The result structs in the native layout; a bool is one byte. */
typedef struct { int32_t result; uint64_t id; bool needs_agreement; } CreateItemResult;
typedef struct { int32_t result; bool needs_agreement; } SubmitItemUpdateResult;
typedef struct { int32_t result; uint64_t id; } PublishedFileResult;

static Item items[MAX_ITEMS];
static int item_count;
static uint64_t next_id = 1;
static uint32_t app_id;
static Update updates[MAX_HANDLES];
static int update_count;
static Call calls[MAX_HANDLES];
static int call_count;
static int interfaces[3];

static char *items_path(char *path)
{
	snprintf(path, TEXT, "%s/items.txt", getenv("STEAM_STUB_DIR"));
	return path;
}

static int read_line(FILE *f, char *line)
{
	if (!fgets(line, TEXT, f))
		return 0;
	line[strcspn(line, "\n")] = 0;
	return 1;
}

/* items.txt: the next id, then for each item a line "id subscribed" and its title, content
 * folder, preview file and change note, one a line. */
static void load(void)
{
	char path[TEXT], line[TEXT];
	FILE *f = fopen(items_path(path), "r");

	if (!f)
		return;
	if (read_line(f, line))
		next_id = strtoull(line, NULL, 10);
	while (item_count < MAX_ITEMS && read_line(f, line))
	{
		Item *item = &items[item_count];

		if (sscanf(line, "%" SCNu64 " %d", &item->id, &item->subscribed) != 2)
			break;
		read_line(f, item->title);
		read_line(f, item->content);
		read_line(f, item->preview);
		read_line(f, item->note);
		item_count++;
	}
	fclose(f);
}

static void save(void)
{
	char path[TEXT];
	FILE *f = fopen(items_path(path), "w");

	if (!f)
		return;
	fprintf(f, "%" PRIu64 "\n", next_id);
	for (int i = 0; i < item_count; i++)
		fprintf(f, "%" PRIu64 " %d\n%s\n%s\n%s\n%s\n", items[i].id, items[i].subscribed,
			items[i].title, items[i].content, items[i].preview, items[i].note);
	fclose(f);
}

static Item *find_item(uint64_t id)
{
	for (int i = 0; i < item_count; i++)
		if (items[i].id == id)
			return &items[i];
	return NULL;
}

/* Stores a finished call's result and returns its handle; 0 is no call. */
static uint64_t finish_call(int callback, const void *result, int size)
{
	if (call_count == MAX_HANDLES)
		return 0;
	Call *call = &calls[call_count++];
	call->callback = callback;
	call->size = size;
	call->reason = FAILURE_NONE;
	memcpy(call->data, result, size);
	return call_count;
}

static Call *find_call(uint64_t handle)
{
	return handle >= 1 && handle <= (uint64_t)call_count ? &calls[handle - 1] : NULL;
}

static Update *find_update(uint64_t handle)
{
	return handle >= 1 && handle <= (uint64_t)update_count ? &updates[handle - 1] : NULL;
}

static bool stage(uint64_t handle, int field, const char *value)
{
	Update *update = find_update(handle);

	if (!update)
		return false;
	free(update->staged[field]);
	update->staged[field] = strdup(value);
	return true;
}

static void set_text(char *field, const char *value)
{
	if (value)
		snprintf(field, TEXT, "%s", value);
}

int SteamAPI_IsSteamRunning(void)
{
	struct stat info;
	const char *dir = getenv("STEAM_STUB_DIR");

	return dir != NULL && stat(dir, &info) == 0 && S_ISDIR(info.st_mode);
}

/* Reads the app id from steam_appid.txt in the working folder, then the stored items. */
int SteamAPI_Init(void)
{
	char line[TEXT], *end;
	FILE *f = fopen("steam_appid.txt", "r");

	if (!f)
		return 0;
	if (!read_line(f, line))
		line[0] = 0;
	fclose(f);
	app_id = (uint32_t)strtoul(line, &end, 10);
	if (end == line)
		return 0;
	load();
	return 1;
}

void *SteamUtils(void) { return &interfaces[0]; }
void *SteamUGC(void) { return &interfaces[1]; }
void *SteamRemoteStorage(void) { return &interfaces[2]; }

/* A new item, subscribed by its creator. */
uint64_t SteamAPI_ISteamUGC_CreateItem(void *self, uint32_t consumer_app_id, uint32_t file_type)
{
	if (consumer_app_id != app_id || item_count == MAX_ITEMS)
		return 0;
	Item *item = &items[item_count++];
	memset(item, 0, sizeof *item);
	item->id = next_id++;
	item->subscribed = 1;
	save();
	CreateItemResult result = { RESULT_OK, item->id, false };
	return finish_call(3403, &result, sizeof result);
}

uint64_t SteamAPI_ISteamUGC_StartItemUpdate(void *self, uint32_t consumer_app_id, uint64_t id)
{
	if (consumer_app_id != app_id || update_count == MAX_HANDLES)
		return 0;
	updates[update_count].id = id;
	return ++update_count;
}

bool SteamAPI_ISteamUGC_SetItemTitle(void *self, uint64_t handle, const char *title)
{
	return stage(handle, TITLE, title);
}

bool SteamAPI_ISteamUGC_SetItemContent(void *self, uint64_t handle, const char *folder)
{
	return stage(handle, CONTENT, folder);
}

bool SteamAPI_ISteamUGC_SetItemPreview(void *self, uint64_t handle, const char *file)
{
	return stage(handle, PREVIEW, file);
}

/* Applies the changes staged on the handle to its item. */
uint64_t SteamAPI_ISteamUGC_SubmitItemUpdate(void *self, uint64_t handle, const char *change_note)
{
	Update *update = find_update(handle);
	SubmitItemUpdateResult result = { RESULT_FILE_NOT_FOUND, false };

	if (!update)
		return 0;
	Item *item = find_item(update->id);
	if (item)
	{
		set_text(item->title, update->staged[TITLE]);
		set_text(item->content, update->staged[CONTENT]);
		set_text(item->preview, update->staged[PREVIEW]);
		set_text(item->note, change_note);
		save();
		result.result = RESULT_OK;
	}
	return finish_call(3404, &result, sizeof result);
}

uint64_t SteamAPI_ISteamUGC_UnsubscribeItem(void *self, uint64_t id)
{
	Item *item = find_item(id);
	PublishedFileResult result = { item ? RESULT_OK : RESULT_FILE_NOT_FOUND, id };

	if (item)
	{
		item->subscribed = 0;
		save();
	}
	return finish_call(1315, &result, sizeof result);
}

uint32_t SteamAPI_ISteamUGC_GetSubscribedItems(void *self, uint64_t *ids, uint32_t max_entries)
{
	uint32_t count = 0;

	for (int i = 0; i < item_count && count < max_entries; i++)
		if (items[i].subscribed)
			ids[count++] = items[i].id;
	return count;
}

/* The install folder is the item's content folder; an item with no content is not installed. */
bool SteamAPI_ISteamUGC_GetItemInstallInfo(void *self, uint64_t id, uint64_t *size_on_disk,
	char *folder, uint32_t folder_size, uint32_t *time_stamp)
{
	Item *item = find_item(id);

	*size_on_disk = 0;
	*time_stamp = 0;
	if (!item || !item->content[0] || folder_size == 0)
		return false;
	snprintf(folder, folder_size, "%s", item->content);
	return true;
}

uint64_t SteamAPI_ISteamRemoteStorage_DeletePublishedFile(void *self, uint64_t id)
{
	Item *item = find_item(id);
	PublishedFileResult result = { item ? RESULT_OK : RESULT_FILE_NOT_FOUND, id };

	if (item)
	{
		*item = items[--item_count];
		save();
	}
	return finish_call(1311, &result, sizeof result);
}

/* Every call is complete at once; a handle this library did not issue has failed. */
bool SteamAPI_ISteamUtils_IsAPICallCompleted(void *self, uint64_t handle, bool *failed)
{
	*failed = find_call(handle) == NULL;
	return true;
}

int SteamAPI_ISteamUtils_GetAPICallFailureReason(void *self, uint64_t handle)
{
	Call *call = find_call(handle);
	return call ? call->reason : FAILURE_INVALID_HANDLE;
}

/* Copies the result only when the size and callback id are the ones the call answers. */
bool SteamAPI_ISteamUtils_GetAPICallResult(void *self, uint64_t handle, void *result, int size,
	int callback_expected, bool *failed)
{
	Call *call = find_call(handle);

	*failed = call == NULL;
	if (!call)
		return false;
	if (call->size != size || call->callback != callback_expected)
	{
		call->reason = FAILURE_MISMATCHED_CALLBACK;
		return false;
	}
	memcpy(result, call->data, size);
	return true;
}
