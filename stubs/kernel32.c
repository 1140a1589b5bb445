/* Stand-in for the few kernel32.dll functions the tester calls at run time (Windows only),
   built as libkernel32.so for Mono on Linux: DLL loading over dlopen, and Win32 event objects. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <pthread.h>
#include <stdlib.h>
#include <time.h>
#include <unistd.h>

/* Win32 last-error codes; Mono's SetLastError=true reads errno on Linux. */
#define ERROR_INVALID_HANDLE 6
#define ERROR_NOT_ENOUGH_MEMORY 8
#define ERROR_INVALID_PARAMETER 87
#define ERROR_MOD_NOT_FOUND 126
#define ERROR_PROC_NOT_FOUND 127
#define ERROR_BAD_EXE_FORMAT 193

#define WAIT_OBJECT_0 0u
#define WAIT_TIMEOUT 0x102u
#define WAIT_FAILED 0xFFFFFFFFu
#define INFINITE 0xFFFFFFFFu

void *LoadLibraryA(const char *path)
{
	void *h;

	if (!path) {
		errno = ERROR_INVALID_PARAMETER;
		return NULL;
	}
	h = dlopen(path, RTLD_NOW | RTLD_LOCAL);
	if (!h)
		errno = access(path, F_OK) == 0 ? ERROR_BAD_EXE_FORMAT : ERROR_MOD_NOT_FOUND;
	return h;
}

void *GetProcAddress(void *h, const char *name)
{
	void *p;

	if (!h) {
		errno = ERROR_INVALID_HANDLE;
		return NULL;
	}
	p = name ? dlsym(h, name) : NULL;
	if (!p)
		errno = ERROR_PROC_NOT_FOUND;
	return p;
}

int FreeLibrary(void *h)
{
	if (!h || dlclose(h) != 0) {
		errno = ERROR_INVALID_HANDLE;
		return 0;
	}
	return 1;
}

/* An event: a flag under a mutex, waited for on a condition variable (monotonic clock). */
struct event {
	pthread_mutex_t mx;
	pthread_cond_t cv;
	int manual;
	int set;
};

void *CreateEventA(void *attributes, int bManualReset, int bInitialState, const char *name)
{
	struct event *e = calloc(1, sizeof *e);
	pthread_condattr_t ca;

	(void)attributes;
	(void)name; /* named events are not shared between processes here */
	if (!e) {
		errno = ERROR_NOT_ENOUGH_MEMORY;
		return NULL;
	}
	pthread_mutex_init(&e->mx, NULL);
	pthread_condattr_init(&ca);
	pthread_condattr_setclock(&ca, CLOCK_MONOTONIC);
	pthread_cond_init(&e->cv, &ca);
	pthread_condattr_destroy(&ca);
	e->manual = bManualReset != 0;
	e->set = bInitialState != 0;
	return e;
}

int SetEvent(void *h)
{
	struct event *e = h;

	if (!e) {
		errno = ERROR_INVALID_HANDLE;
		return 0;
	}
	pthread_mutex_lock(&e->mx);
	e->set = 1;
	if (e->manual)
		pthread_cond_broadcast(&e->cv);
	else
		pthread_cond_signal(&e->cv);
	pthread_mutex_unlock(&e->mx);
	return 1;
}

unsigned WaitForSingleObject(void *h, unsigned ms)
{
	struct event *e = h;
	struct timespec end;
	unsigned r = WAIT_OBJECT_0;

	if (!e) {
		errno = ERROR_INVALID_HANDLE;
		return WAIT_FAILED;
	}
	clock_gettime(CLOCK_MONOTONIC, &end);
	end.tv_sec += ms / 1000;
	end.tv_nsec += (long)(ms % 1000) * 1000000L;
	if (end.tv_nsec >= 1000000000L) {
		end.tv_sec++;
		end.tv_nsec -= 1000000000L;
	}
	pthread_mutex_lock(&e->mx);
	while (!e->set) {
		if (ms == INFINITE) {
			pthread_cond_wait(&e->cv, &e->mx);
		} else if (pthread_cond_timedwait(&e->cv, &e->mx, &end) == ETIMEDOUT && !e->set) {
			r = WAIT_TIMEOUT;
			break;
		}
	}
	if (r == WAIT_OBJECT_0 && !e->manual)
		e->set = 0;
	pthread_mutex_unlock(&e->mx);
	return r;
}
