/* Stand-in for the vendor's D-PDU API library (ISO 22900-2) with its two VCI modules and, behind
   each logical link, a plain ECU that answers every request with its positive response. */
#define _GNU_SOURCE
#include <pthread.h>
#include <stddef.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

typedef uint32_t UNUM32;

#define PDU_STATUS_NOERROR 0x00u
#define PDU_ERR_FCT_FAILED 0x01u
#define PDU_ERR_PDUAPI_NOT_CONSTRUCTED 0x20u
#define PDU_ERR_SHARING_VIOLATION 0x21u
#define PDU_ERR_CLL_NOT_CONNECTED 0x40u
#define PDU_ERR_INVALID_PARAMETERS 0x50u
#define PDU_ERR_INVALID_HANDLE 0x60u
#define PDU_ERR_VALUE_NOT_SUPPORTED 0x61u
#define PDU_ERR_ID_NOT_SUPPORTED 0x62u
#define PDU_ERR_COMPARAM_NOT_SUPPORTED 0x63u
#define PDU_ERR_EVENT_QUEUE_EMPTY 0x71u
#define PDU_ERR_CLL_CONNECTED 0x84u
#define PDU_ERR_MODULE_NOT_CONNECTED 0xA3u

#define PDU_OBJT_IO_CTRL 0x8023u
#define PDU_OBJT_COMPARAM 0x8024u
#define PDU_OBJT_RESOURCE 0x8026u

#define PDU_IT_IO_UNUM32 0x1000u
#define PDU_IT_PARAM 0x1200u
#define PDU_IT_RESULT 0x1300u
#define PDU_IT_STATUS 0x1301u
#define PDU_IT_MODULE_ID 0x1600u
#define PDU_IT_UNIQUE_RESP_ID_TABLE 0x1700u

#define PDU_COPT_SENDRECV 0x8004u
#define PDU_COPST_FINISHED 0x8012u
#define PDU_COPST_CANCELLED 0x8013u
#define PDU_MODST_READY 0x8060u
#define PDU_MODST_AVAIL 0x8063u
#define PDU_EVT_DATA_AVAILABLE 0x0801u
#define PDU_HANDLE_UNDEF 0xFFFFFFFEu
#define PDU_ID_UNDEF 0xFFFFFFFEu
#define PDU_PT_UNUM32 0x105u
#define PDU_PC_BUSTYPE 5u
#define PDU_PC_UNIQUE_ID 6u

/* The structures, laid out as the program declares them (x86-64 natural alignment). */
typedef struct { UNUM32 ItemType; } PDU_ITEM;
typedef struct {
	UNUM32 ModuleTypeId, hMod;
	char *pVendorModuleName, *pVendorAdditionalInfo;
	UNUM32 ModuleStatus;
} PDU_MODULE_DATA;
typedef struct { UNUM32 ItemType, NumEntries; PDU_MODULE_DATA *pModuleData; } PDU_MODULE_ITEM;
typedef struct {
	UNUM32 ItemType, ComParamId, ComParamDataType, ComParamClass;
	void *pComParamData;
} PDU_PARAM_ITEM;
typedef struct { UNUM32 UniqueRespIdentifier, NumParamItems; PDU_PARAM_ITEM *pParams; } PDU_ECU_UNIQUE_RESP_DATA;
typedef struct { UNUM32 ItemType, NumEntries; PDU_ECU_UNIQUE_RESP_DATA *pUniqueData; } PDU_UNIQUE_RESP_ID_TABLE_ITEM;
typedef struct { UNUM32 NumFlagBytes; uint8_t *pFlagData; } PDU_FLAG_DATA;
typedef struct {
	UNUM32 ResponseType, AcceptanceId, NumMaskPatternBytes;
	uint8_t *pMaskData, *pPatternData;
	UNUM32 NumUniqueRespIds;
	UNUM32 *pUniqueRespIds;
} PDU_EXP_RESP_DATA;
typedef struct {
	UNUM32 Time;
	int32_t NumSendCycles, NumReceiveCycles;
	UNUM32 TempParamUpdate;
	PDU_FLAG_DATA TxFlag;
	UNUM32 NumPossibleExpectedResponses;
	PDU_EXP_RESP_DATA *pExpectedResponseArray;
} PDU_COP_CTRL_DATA;
typedef struct { UNUM32 ItemType, hCop; void *pCoPTag; UNUM32 Timestamp; void *pData; } PDU_EVENT_ITEM;
typedef struct {
	PDU_FLAG_DATA RxFlag;
	UNUM32 UniqueRespIdentifier, AcceptanceId;
	PDU_FLAG_DATA TimestampFlags;
	UNUM32 TxMsgDoneTimestamp, StartMsgTimestamp;
	void *pExtraInfo;
	UNUM32 NumDataBytes;
	uint8_t *pDataBytes;
} PDU_RESULT_DATA;
typedef struct { UNUM32 ItemType; void *pData; } PDU_DATA_ITEM;

_Static_assert(sizeof(PDU_MODULE_DATA) == 32 && offsetof(PDU_MODULE_DATA, ModuleStatus) == 24, "layout");
_Static_assert(sizeof(PDU_PARAM_ITEM) == 24 && sizeof(PDU_UNIQUE_RESP_ID_TABLE_ITEM) == 16, "layout");
_Static_assert(sizeof(PDU_EXP_RESP_DATA) == 48 && sizeof(PDU_COP_CTRL_DATA) == 48, "layout");
_Static_assert(sizeof(PDU_EVENT_ITEM) == 32 && offsetof(PDU_EVENT_ITEM, pData) == 24, "layout");
_Static_assert(sizeof(PDU_RESULT_DATA) == 72 && offsetof(PDU_RESULT_DATA, pDataBytes) == 64, "layout");

typedef void (*CALLBACK_FN)(UNUM32 eventType, UNUM32 hMod, UNUM32 hCLL, void *pCllTag, void *pAPITag);

/* What the library offers: modules with their resources, ComParams, one IOCTL. */
#define NUM_MODULES 3
#define NUM_RSC 6
#define RSC_ID(mod, i) ((mod) * 0x100u + (i) + 1u) /* hMod 1: 0x101..0x106, hMod 2: 0x201..0x206, ... */
#define IOCTL_SET_ETH_SWITCH_STATE 0x5001u

static const char *const rsc_names[NUM_MODULES][NUM_RSC] = {
	{ "ECOM_UDS_ON_CAN1_HS", "ECOM_KWP2000_ON_CAN1_HS", "ECOM_RAWCAN_ON_CAN1_HS",
	  "ECOM_UDS_ON_CAN2_HS", "ECOM_KWP2000_ON_CAN2_HS", "ECOM_RAWCAN_ON_CAN2_HS" },
	{ "SDCONNECT_UDS_ON_CAN1_HS", "SDCONNECT_KWP2000_ON_CAN1_HS", "SDCONNECT_RAWCAN_ON_CAN1_HS",
	  "SDCONNECT_UDS_ON_CAN2_HS", "SDCONNECT_KWP2000_ON_CAN2_HS", "SDCONNECT_RAWCAN_ON_CAN2_HS" },
	{ "XENTRYCONNECT_UDS_ON_CAN1_HS", "XENTRYCONNECT_KWP2000_ON_CAN1_HS", "XENTRYCONNECT_RAWCAN_ON_CAN1_HS",
	  "XENTRYCONNECT_UDS_ON_CAN2_HS", "XENTRYCONNECT_KWP2000_ON_CAN2_HS", "XENTRYCONNECT_RAWCAN_ON_CAN2_HS" },
};

#define NUM_CP 4
enum { CP_PHYS_REQ, CP_RESP_USDT, CP_RESP_UUDT, CP_BR };
static const struct { const char *name; UNUM32 id, cls, dflt; } comparams[NUM_CP] = {
	{ "CP_CanPhysReqId", 0x3001u, PDU_PC_UNIQUE_ID, 0x7E0u },
	{ "CP_CanRespUSDTId", 0x3002u, PDU_PC_UNIQUE_ID, 0x7E8u },
	{ "CP_CanRespUUDTId", 0x3003u, PDU_PC_UNIQUE_ID, 0xFFFFFFFFu },
	{ "CP_Br", 0x3004u, PDU_PC_BUSTYPE, 500000u },
};

struct module {
	UNUM32 hMod, typeId;
	const char *name, *friendly;
	int connected;
	UNUM32 ethSwitch;
};

/* A queued ComPrimitive. */
struct cop {
	struct cop *next;
	UNUM32 hCop, timeMs, acceptanceId;
	void *tag;
	int32_t sendCycles, recvCycles;
	int cancelled;
	UNUM32 reqLen;
	uint8_t req[];
};

/* An event item with the queue link and its data in the same block: one free() releases it. */
struct event {
	PDU_EVENT_ITEM item; /* first: the program gets &item */
	struct event *next;
	union { PDU_RESULT_DATA result; UNUM32 status; } d;
	uint8_t bytes[];
};

struct link {
	struct link *next;
	UNUM32 hMod, hCLL, rscId;
	void *tag;
	CALLBACK_FN cb;
	int online, stop;
	UNUM32 cp[NUM_CP];
	PDU_UNIQUE_RESP_ID_TABLE_ITEM *table;
	struct cop *cops, *copsTail, *cur;
	struct event *evHead, *evTail;
	pthread_t thread;
	pthread_cond_t cv;
};

static pthread_mutex_t g_mx = PTHREAD_MUTEX_INITIALIZER;
static int g_constructed;
static void *g_apiTag;
static struct link *g_links;
static UNUM32 g_nextCll = 0x100, g_nextCop = 1;
static uint64_t g_t0;
static struct module g_mods[NUM_MODULES] = {
	{ 1, 0x1001, "VendorName='TORBERA TALRIRIX GmbH' MVCIFriendlyName='eCOM'", "eCOM", 0, 0 },
	{ 2, 0x1002, "VendorName='TORBERA TALRIRIX GmbH' MVCIFriendlyName='SDconnect'", "SDconnect", 0, 0 },
	{ 3, 0x1003, "VendorName='TORBERA TALRIRIX GmbH' MVCIFriendlyName='XentryConnect'", "XentryConnect", 0, 0 },
};

static uint64_t now_us(void)
{
	struct timespec ts;
	clock_gettime(CLOCK_MONOTONIC, &ts);
	return (uint64_t)ts.tv_sec * 1000000u + (uint64_t)ts.tv_nsec / 1000u;
}

static UNUM32 stamp(void) { return (UNUM32)(now_us() - g_t0); }

static int cp_index(UNUM32 id)
{
	for (int i = 0; i < NUM_CP; i++)
		if (comparams[i].id == id)
			return i;
	return -1;
}

/* Lookups, called with g_mx held. */
static struct module *find_module(UNUM32 hMod)
{
	return hMod >= 1 && hMod <= NUM_MODULES ? &g_mods[hMod - 1] : NULL;
}

static struct link *find_link(UNUM32 hMod, UNUM32 hCLL)
{
	for (struct link *l = g_links; l; l = l->next)
		if (l->hCLL == hCLL)
			return l->hMod == hMod ? l : NULL;
	return NULL;
}

/* The usual prologue: lock, check construction and the (module, link) pair. */
static UNUM32 enter(UNUM32 hMod, UNUM32 hCLL, struct module **pm, struct link **pl)
{
	pthread_mutex_lock(&g_mx);
	if (!g_constructed)
		return PDU_ERR_PDUAPI_NOT_CONSTRUCTED;
	if (!(*pm = find_module(hMod)))
		return PDU_ERR_INVALID_HANDLE;
	if (pl && !(*pl = find_link(hMod, hCLL)))
		return PDU_ERR_INVALID_HANDLE;
	return PDU_STATUS_NOERROR;
}

static UNUM32 leave(UNUM32 ret)
{
	pthread_mutex_unlock(&g_mx);
	return ret;
}

/* Copy a table (the link's or the caller's) into one newly allocated block. */
static PDU_UNIQUE_RESP_ID_TABLE_ITEM *table_copy(const PDU_UNIQUE_RESP_ID_TABLE_ITEM *t)
{
	size_t np = 0, size;
	PDU_UNIQUE_RESP_ID_TABLE_ITEM *c;
	PDU_ECU_UNIQUE_RESP_DATA *u;
	PDU_PARAM_ITEM *p;
	UNUM32 *v;

	for (UNUM32 i = 0; i < t->NumEntries; i++)
		np += t->pUniqueData[i].NumParamItems;
	size = sizeof *c + t->NumEntries * sizeof *u + np * (sizeof *p + sizeof *v);
	if (!(c = malloc(size)))
		return NULL;
	u = (PDU_ECU_UNIQUE_RESP_DATA *)(c + 1);
	p = (PDU_PARAM_ITEM *)(u + t->NumEntries);
	v = (UNUM32 *)(p + np);
	c->ItemType = PDU_IT_UNIQUE_RESP_ID_TABLE;
	c->NumEntries = t->NumEntries;
	c->pUniqueData = t->NumEntries ? u : NULL;
	for (UNUM32 i = 0; i < t->NumEntries; i++) {
		const PDU_ECU_UNIQUE_RESP_DATA *s = &t->pUniqueData[i];
		u[i].UniqueRespIdentifier = s->UniqueRespIdentifier;
		u[i].NumParamItems = s->NumParamItems;
		u[i].pParams = s->NumParamItems ? p : NULL;
		for (UNUM32 j = 0; j < s->NumParamItems; j++, p++, v++) {
			const PDU_PARAM_ITEM *sp = &s->pParams[j];
			p->ItemType = PDU_IT_PARAM;
			p->ComParamId = sp->ComParamId;
			p->ComParamDataType = PDU_PT_UNUM32;
			p->ComParamClass = comparams[cp_index(sp->ComParamId)].cls;
			*v = *(const UNUM32 *)sp->pComParamData;
			p->pComParamData = v;
		}
	}
	return c;
}

static PDU_UNIQUE_RESP_ID_TABLE_ITEM *default_table(void)
{
	UNUM32 vals[3] = { comparams[0].dflt, comparams[1].dflt, comparams[2].dflt };
	PDU_PARAM_ITEM p[3];
	PDU_ECU_UNIQUE_RESP_DATA u = { PDU_ID_UNDEF, 3, p };
	PDU_UNIQUE_RESP_ID_TABLE_ITEM t = { PDU_IT_UNIQUE_RESP_ID_TABLE, 1, &u };

	for (int i = 0; i < 3; i++) {
		p[i] = (PDU_PARAM_ITEM){ PDU_IT_PARAM, comparams[i].id, PDU_PT_UNUM32, comparams[i].cls, &vals[i] };
	}
	return table_copy(&t);
}

/* A parameter the caller hands in: known id, UNUM32 data. */
static UNUM32 check_param(const PDU_PARAM_ITEM *p)
{
	if (cp_index(p->ComParamId) < 0)
		return PDU_ERR_COMPARAM_NOT_SUPPORTED;
	if (p->ComParamDataType != PDU_PT_UNUM32 || !p->pComParamData)
		return PDU_ERR_INVALID_PARAMETERS;
	return PDU_STATUS_NOERROR;
}

/* Worker side, g_mx held: queue an event item, then call the link's callback with g_mx released. */
static void push_event(struct link *l, struct event *e)
{
	CALLBACK_FN cb;
	void *tag, *apiTag;

	e->next = NULL;
	if (l->evTail)
		l->evTail->next = e;
	else
		l->evHead = e;
	l->evTail = e;
	cb = l->cb;
	tag = l->tag;
	apiTag = g_apiTag;
	if (cb) {
		pthread_mutex_unlock(&g_mx);
		cb(PDU_EVT_DATA_AVAILABLE, l->hMod, l->hCLL, tag, apiTag);
		pthread_mutex_lock(&g_mx);
	}
}

static struct event *new_event(UNUM32 type, const struct cop *c, size_t extra)
{
	struct event *e = calloc(1, sizeof *e + extra);
	if (!e)
		return NULL;
	e->item.ItemType = type;
	e->item.hCop = c->hCop;
	e->item.pCoPTag = c->tag;
	e->item.Timestamp = stamp();
	e->item.pData = &e->d;
	return e;
}

/* The ECU: the positive response to a request is its first byte + 0x40, the rest echoed. */
static struct event *ecu_answer(struct link *l, const struct cop *c, UNUM32 txDone)
{
	struct event *e = new_event(PDU_IT_RESULT, c, c->reqLen);
	if (!e)
		return NULL;
	memcpy(e->bytes, c->req, c->reqLen);
	e->bytes[0] = (uint8_t)(c->req[0] + 0x40);
	e->d.result.UniqueRespIdentifier = l->table->NumEntries ? l->table->pUniqueData[0].UniqueRespIdentifier : PDU_ID_UNDEF;
	e->d.result.AcceptanceId = c->acceptanceId;
	e->d.result.TxMsgDoneTimestamp = txDone;
	e->d.result.StartMsgTimestamp = e->item.Timestamp;
	e->d.result.NumDataBytes = c->reqLen;
	e->d.result.pDataBytes = e->bytes;
	return e;
}

/* Waits ms milliseconds on the link's condition (g_mx held); returns early on cancel or stop. */
static void wait_ms(struct link *l, const struct cop *c, UNUM32 ms)
{
	struct timespec end;
	clock_gettime(CLOCK_MONOTONIC, &end);
	end.tv_sec += ms / 1000;
	end.tv_nsec += (long)(ms % 1000) * 1000000L;
	if (end.tv_nsec >= 1000000000L) {
		end.tv_sec++;
		end.tv_nsec -= 1000000000L;
	}
	while (!l->stop && !c->cancelled && pthread_cond_timedwait(&l->cv, &g_mx, &end) == 0)
		;
}

/* One worker per link: runs its queued ComPrimitives in order. */
static void *worker(void *arg)
{
	struct link *l = arg;
	struct cop *c;
	struct event *e;

	pthread_mutex_lock(&g_mx);
	for (;;) {
		while (!l->stop && !l->cops)
			pthread_cond_wait(&l->cv, &g_mx);
		if (l->stop)
			break;
		c = l->cur = l->cops;
		if (!(l->cops = c->next))
			l->copsTail = NULL;
		for (int64_t sent = 0; c->sendCycles < 0 || sent < c->sendCycles; sent++) {
			if (sent > 0 && c->timeMs > 0)
				wait_ms(l, c, c->timeMs);
			if (l->stop || c->cancelled)
				break;
			UNUM32 txDone = stamp();
			if (c->recvCycles != 0 && (e = ecu_answer(l, c, txDone))) {
				if (c->recvCycles > 0)
					c->recvCycles--;
				push_event(l, e);
			}
		}
		if (!l->stop && (e = new_event(PDU_IT_STATUS, c, 0))) {
			e->d.status = c->cancelled ? PDU_COPST_CANCELLED : PDU_COPST_FINISHED;
			push_event(l, e);
		}
		l->cur = NULL;
		free(c);
	}
	pthread_mutex_unlock(&g_mx);
	return NULL;
}

/* Stops and joins a link already taken out of g_links (g_mx not held), and frees it. */
static void free_link(struct link *l)
{
	pthread_mutex_lock(&g_mx);
	l->stop = 1;
	pthread_cond_broadcast(&l->cv);
	pthread_mutex_unlock(&g_mx);
	pthread_join(l->thread, NULL);
	while (l->cops) {
		struct cop *c = l->cops;
		l->cops = c->next;
		free(c);
	}
	while (l->evHead) {
		struct event *e = l->evHead;
		l->evHead = e->next;
		free(e);
	}
	pthread_cond_destroy(&l->cv);
	free(l->table);
	free(l);
}

static void free_links(struct link *list)
{
	while (list) {
		struct link *n = list->next;
		free_link(list);
		list = n;
	}
}

/* Unlinks the links of module hMod (0: all) from g_links into a list of their own (g_mx held).
   Refused (NULL, *busy set) when called from one of their own workers, e.g. from a callback. */
static struct link *take_links(UNUM32 hMod, int *busy)
{
	struct link *taken = NULL, **pp = &g_links;

	*busy = 0;
	for (struct link *l = g_links; l; l = l->next)
		if ((!hMod || l->hMod == hMod) && pthread_equal(l->thread, pthread_self()))
			*busy = 1;
	if (*busy)
		return NULL;
	while (*pp) {
		struct link *l = *pp;
		if (!hMod || l->hMod == hMod) {
			*pp = l->next;
			l->next = taken;
			taken = l;
		} else {
			pp = &l->next;
		}
	}
	return taken;
}

/* ---- The exported API ---- */

UNUM32 PDUConstruct(char *OptionStr, void *pAPITag)
{
	(void)OptionStr;
	pthread_mutex_lock(&g_mx);
	if (g_constructed)
		return leave(PDU_ERR_SHARING_VIOLATION);
	g_constructed = 1;
	g_apiTag = pAPITag;
	g_t0 = now_us();
	for (int i = 0; i < NUM_MODULES; i++)
		g_mods[i].connected = 0, g_mods[i].ethSwitch = 0;
	return leave(PDU_STATUS_NOERROR);
}

UNUM32 PDUDestruct(void)
{
	struct link *list;
	int busy;

	pthread_mutex_lock(&g_mx);
	if (!g_constructed)
		return leave(PDU_ERR_PDUAPI_NOT_CONSTRUCTED);
	list = take_links(0, &busy);
	if (busy)
		return leave(PDU_ERR_FCT_FAILED);
	g_constructed = 0;
	g_apiTag = NULL;
	for (int i = 0; i < NUM_MODULES; i++)
		g_mods[i].connected = 0;
	pthread_mutex_unlock(&g_mx);
	free_links(list);
	return PDU_STATUS_NOERROR;
}

UNUM32 PDUGetModuleIds(PDU_MODULE_ITEM **pModuleIdList)
{
	PDU_MODULE_ITEM *it;
	PDU_MODULE_DATA *d;

	pthread_mutex_lock(&g_mx);
	if (!g_constructed)
		return leave(PDU_ERR_PDUAPI_NOT_CONSTRUCTED);
	if (!pModuleIdList)
		return leave(PDU_ERR_INVALID_PARAMETERS);
	if (!(it = malloc(sizeof *it + NUM_MODULES * sizeof *d)))
		return leave(PDU_ERR_FCT_FAILED);
	d = (PDU_MODULE_DATA *)(it + 1);
	it->ItemType = PDU_IT_MODULE_ID;
	it->NumEntries = NUM_MODULES;
	it->pModuleData = d;
	for (int i = 0; i < NUM_MODULES; i++) {
		d[i].ModuleTypeId = g_mods[i].typeId;
		d[i].hMod = g_mods[i].hMod;
		d[i].pVendorModuleName = (char *)g_mods[i].name;
		d[i].pVendorAdditionalInfo = (char *)"";
		d[i].ModuleStatus = g_mods[i].connected ? PDU_MODST_READY : PDU_MODST_AVAIL;
	}
	*pModuleIdList = it;
	return leave(PDU_STATUS_NOERROR);
}

UNUM32 PDUModuleConnect(UNUM32 hMod)
{
	struct module *m;
	UNUM32 r = enter(hMod, 0, &m, NULL);
	if (r)
		return leave(r);
	m->connected = 1;
	return leave(PDU_STATUS_NOERROR);
}

UNUM32 PDUModuleDisconnect(UNUM32 hMod)
{
	struct module *m;
	struct link *list;
	int busy;
	UNUM32 r = enter(hMod, 0, &m, NULL);
	if (r)
		return leave(r);
	if (!m->connected)
		return leave(PDU_ERR_MODULE_NOT_CONNECTED);
	list = take_links(hMod, &busy);
	if (busy)
		return leave(PDU_ERR_FCT_FAILED);
	m->connected = 0;
	pthread_mutex_unlock(&g_mx);
	free_links(list);
	return PDU_STATUS_NOERROR;
}

UNUM32 PDUGetObjectId(UNUM32 pduObjectType, char *pShortname, UNUM32 *pPduObjectId)
{
	UNUM32 id = PDU_ID_UNDEF;

	pthread_mutex_lock(&g_mx);
	if (!g_constructed)
		return leave(PDU_ERR_PDUAPI_NOT_CONSTRUCTED);
	if (!pPduObjectId)
		return leave(PDU_ERR_INVALID_PARAMETERS);
	if (pShortname && pduObjectType == PDU_OBJT_RESOURCE) {
		for (int m = 0; m < NUM_MODULES; m++)
			for (int i = 0; i < NUM_RSC; i++)
				if (!strcmp(pShortname, rsc_names[m][i]))
					id = RSC_ID(m + 1, i);
	} else if (pShortname && pduObjectType == PDU_OBJT_COMPARAM) {
		for (int i = 0; i < NUM_CP; i++)
			if (!strcmp(pShortname, comparams[i].name))
				id = comparams[i].id;
	} else if (pShortname && pduObjectType == PDU_OBJT_IO_CTRL) {
		if (!strcmp(pShortname, "PDU_IOCTL_SET_ETH_SWITCH_STATE"))
			id = IOCTL_SET_ETH_SWITCH_STATE;
	}
	*pPduObjectId = id;
	return leave(id == PDU_ID_UNDEF ? PDU_ERR_INVALID_PARAMETERS : PDU_STATUS_NOERROR);
}

UNUM32 PDUCreateComLogicalLink(UNUM32 hMod, void *pRscData, UNUM32 resourceId, void *pCllTag,
                               UNUM32 *phCLL, void *pCllCreateFlag)
{
	struct module *m;
	struct link *l;
	pthread_condattr_t ca;
	UNUM32 r = enter(hMod, 0, &m, NULL);

	(void)pRscData; /* the resource is chosen by resourceId */
	(void)pCllCreateFlag;
	if (r)
		return leave(r);
	if (!phCLL || resourceId < RSC_ID(hMod, 0) || resourceId >= RSC_ID(hMod, NUM_RSC))
		return leave(PDU_ERR_INVALID_PARAMETERS);
	if (!m->connected)
		return leave(PDU_ERR_MODULE_NOT_CONNECTED);
	if (!(l = calloc(1, sizeof *l)) || !(l->table = default_table())) {
		free(l);
		return leave(PDU_ERR_FCT_FAILED);
	}
	l->hMod = hMod;
	l->hCLL = g_nextCll++;
	l->rscId = resourceId;
	l->tag = pCllTag;
	for (int i = 0; i < NUM_CP; i++)
		l->cp[i] = comparams[i].dflt;
	pthread_condattr_init(&ca);
	pthread_condattr_setclock(&ca, CLOCK_MONOTONIC);
	pthread_cond_init(&l->cv, &ca);
	pthread_condattr_destroy(&ca);
	if (pthread_create(&l->thread, NULL, worker, l) != 0) {
		pthread_cond_destroy(&l->cv);
		free(l->table);
		free(l);
		return leave(PDU_ERR_FCT_FAILED);
	}
	l->next = g_links;
	g_links = l;
	*phCLL = l->hCLL;
	return leave(PDU_STATUS_NOERROR);
}

UNUM32 PDUDestroyComLogicalLink(UNUM32 hMod, UNUM32 hCLL)
{
	struct module *m;
	struct link *l, **pp;
	UNUM32 r = enter(hMod, hCLL, &m, &l);
	if (r)
		return leave(r);
	if (pthread_equal(l->thread, pthread_self()))
		return leave(PDU_ERR_FCT_FAILED);
	for (pp = &g_links; *pp != l; pp = &(*pp)->next)
		;
	*pp = l->next;
	pthread_mutex_unlock(&g_mx);
	free_link(l);
	return PDU_STATUS_NOERROR;
}

UNUM32 PDUConnect(UNUM32 hMod, UNUM32 hCLL)
{
	struct module *m;
	struct link *l;
	UNUM32 r = enter(hMod, hCLL, &m, &l);
	if (r)
		return leave(r);
	if (l->online)
		return leave(PDU_ERR_CLL_CONNECTED);
	l->online = 1;
	return leave(PDU_STATUS_NOERROR);
}

UNUM32 PDUDisconnect(UNUM32 hMod, UNUM32 hCLL)
{
	struct module *m;
	struct link *l;
	UNUM32 r = enter(hMod, hCLL, &m, &l);
	if (r)
		return leave(r);
	if (!l->online)
		return leave(PDU_ERR_CLL_NOT_CONNECTED);
	l->online = 0;
	/* the worker ends them, each with a CANCELLED status item */
	if (l->cur)
		l->cur->cancelled = 1;
	for (struct cop *c = l->cops; c; c = c->next)
		c->cancelled = 1;
	pthread_cond_broadcast(&l->cv);
	return leave(PDU_STATUS_NOERROR);
}

UNUM32 PDUGetUniqueRespIdTable(UNUM32 hMod, UNUM32 hCLL, PDU_UNIQUE_RESP_ID_TABLE_ITEM **pUniqueRespIdTable)
{
	struct module *m;
	struct link *l;
	UNUM32 r = enter(hMod, hCLL, &m, &l);
	if (r)
		return leave(r);
	if (!pUniqueRespIdTable)
		return leave(PDU_ERR_INVALID_PARAMETERS);
	if (!(*pUniqueRespIdTable = table_copy(l->table)))
		return leave(PDU_ERR_FCT_FAILED);
	return leave(PDU_STATUS_NOERROR);
}

UNUM32 PDUSetUniqueRespIdTable(UNUM32 hMod, UNUM32 hCLL, PDU_UNIQUE_RESP_ID_TABLE_ITEM *pUniqueRespIdTable)
{
	struct module *m;
	struct link *l;
	PDU_UNIQUE_RESP_ID_TABLE_ITEM *t = pUniqueRespIdTable, *c;
	UNUM32 r = enter(hMod, hCLL, &m, &l);
	if (r)
		return leave(r);
	if (!t || t->ItemType != PDU_IT_UNIQUE_RESP_ID_TABLE || (t->NumEntries && !t->pUniqueData))
		return leave(PDU_ERR_INVALID_PARAMETERS);
	for (UNUM32 i = 0; i < t->NumEntries; i++) {
		if (t->pUniqueData[i].NumParamItems && !t->pUniqueData[i].pParams)
			return leave(PDU_ERR_INVALID_PARAMETERS);
		for (UNUM32 j = 0; j < t->pUniqueData[i].NumParamItems; j++)
			if ((r = check_param(&t->pUniqueData[i].pParams[j])))
				return leave(r);
	}
	if (!(c = table_copy(t)))
		return leave(PDU_ERR_FCT_FAILED);
	free(l->table);
	l->table = c;
	return leave(PDU_STATUS_NOERROR);
}

UNUM32 PDURegisterEventCallback(UNUM32 hMod, UNUM32 hCLL, CALLBACK_FN EventCallbackFunction)
{
	struct module *m;
	struct link *l;
	UNUM32 r;

	if (hCLL == PDU_HANDLE_UNDEF) {
		/* system or module level: accepted, but this library raises no such events */
		pthread_mutex_lock(&g_mx);
		if (!g_constructed)
			return leave(PDU_ERR_PDUAPI_NOT_CONSTRUCTED);
		return leave(hMod == PDU_HANDLE_UNDEF || find_module(hMod) ? PDU_STATUS_NOERROR : PDU_ERR_INVALID_HANDLE);
	}
	if ((r = enter(hMod, hCLL, &m, &l)))
		return leave(r);
	l->cb = EventCallbackFunction;
	return leave(PDU_STATUS_NOERROR);
}

UNUM32 PDUGetComParam(UNUM32 hMod, UNUM32 hCLL, UNUM32 ParamId, PDU_PARAM_ITEM **pParamItem)
{
	struct module *m;
	struct link *l;
	PDU_PARAM_ITEM *p;
	int i;
	UNUM32 r = enter(hMod, hCLL, &m, &l);
	if (r)
		return leave(r);
	if (!pParamItem)
		return leave(PDU_ERR_INVALID_PARAMETERS);
	if ((i = cp_index(ParamId)) < 0)
		return leave(PDU_ERR_COMPARAM_NOT_SUPPORTED);
	if (!(p = malloc(sizeof *p + sizeof(UNUM32))))
		return leave(PDU_ERR_FCT_FAILED);
	p->ItemType = PDU_IT_PARAM;
	p->ComParamId = ParamId;
	p->ComParamDataType = PDU_PT_UNUM32;
	p->ComParamClass = comparams[i].cls;
	p->pComParamData = p + 1;
	*(UNUM32 *)(p + 1) = l->cp[i];
	*pParamItem = p;
	return leave(PDU_STATUS_NOERROR);
}

UNUM32 PDUSetComParam(UNUM32 hMod, UNUM32 hCLL, PDU_PARAM_ITEM *pParamItem)
{
	struct module *m;
	struct link *l;
	UNUM32 r = enter(hMod, hCLL, &m, &l);
	if (r)
		return leave(r);
	if (!pParamItem || pParamItem->ItemType != PDU_IT_PARAM)
		return leave(PDU_ERR_INVALID_PARAMETERS);
	if ((r = check_param(pParamItem)))
		return leave(r);
	l->cp[cp_index(pParamItem->ComParamId)] = *(UNUM32 *)pParamItem->pComParamData;
	return leave(PDU_STATUS_NOERROR);
}

UNUM32 PDUStartComPrimitive(UNUM32 hMod, UNUM32 hCLL, UNUM32 CoPType, UNUM32 CoPDataSize, uint8_t *pCoPData,
                            PDU_COP_CTRL_DATA *pCopCtrlData, void *pCoPTag, UNUM32 *phCoP)
{
	struct module *m;
	struct link *l;
	struct cop *c;
	PDU_COP_CTRL_DATA *k = pCopCtrlData;
	UNUM32 r = enter(hMod, hCLL, &m, &l);
	if (r)
		return leave(r);
	if (CoPType != PDU_COPT_SENDRECV || !phCoP || !CoPDataSize || !pCoPData)
		return leave(PDU_ERR_INVALID_PARAMETERS);
	if (k && (k->NumSendCycles == 0 || k->NumSendCycles < -1 || k->NumReceiveCycles < -1 ||
	          (k->NumPossibleExpectedResponses && !k->pExpectedResponseArray)))
		return leave(PDU_ERR_INVALID_PARAMETERS);
	if (!l->online)
		return leave(PDU_ERR_CLL_NOT_CONNECTED);
	if (!(c = calloc(1, sizeof *c + CoPDataSize)))
		return leave(PDU_ERR_FCT_FAILED);
	c->hCop = g_nextCop++;
	c->tag = pCoPTag;
	c->sendCycles = k ? k->NumSendCycles : 1;
	c->recvCycles = k ? k->NumReceiveCycles : 1;
	c->timeMs = k ? k->Time : 0;
	c->acceptanceId = k && k->NumPossibleExpectedResponses ? k->pExpectedResponseArray[0].AcceptanceId : 0;
	c->reqLen = CoPDataSize;
	memcpy(c->req, pCoPData, CoPDataSize);
	if (l->copsTail)
		l->copsTail->next = c;
	else
		l->cops = c;
	l->copsTail = c;
	pthread_cond_broadcast(&l->cv);
	*phCoP = c->hCop;
	return leave(PDU_STATUS_NOERROR);
}

UNUM32 PDUGetEventItem(UNUM32 hMod, UNUM32 hCLL, PDU_EVENT_ITEM **pEventItem)
{
	struct module *m;
	struct link *l;
	struct event *e;
	UNUM32 r = enter(hMod, hCLL, &m, &l);
	if (r)
		return leave(r);
	if (!pEventItem)
		return leave(PDU_ERR_INVALID_PARAMETERS);
	if (!(e = l->evHead))
		return leave(PDU_ERR_EVENT_QUEUE_EMPTY);
	if (!(l->evHead = e->next))
		l->evTail = NULL;
	*pEventItem = &e->item;
	return leave(PDU_STATUS_NOERROR);
}

UNUM32 PDUDestroyItem(PDU_ITEM *pItem)
{
	pthread_mutex_lock(&g_mx);
	if (!g_constructed)
		return leave(PDU_ERR_PDUAPI_NOT_CONSTRUCTED);
	if (!pItem)
		return leave(PDU_ERR_INVALID_PARAMETERS);
	switch (pItem->ItemType) {
	case PDU_IT_MODULE_ID:
	case PDU_IT_PARAM:
	case PDU_IT_UNIQUE_RESP_ID_TABLE:
	case PDU_IT_RESULT:
	case PDU_IT_STATUS:
		free(pItem); /* every item is one block (an event item starts its block) */
		return leave(PDU_STATUS_NOERROR);
	default:
		return leave(PDU_ERR_INVALID_PARAMETERS);
	}
}

UNUM32 PDUIoCtl(UNUM32 hMod, UNUM32 hCLL, UNUM32 IoCtlCommandId, PDU_DATA_ITEM *pInputData,
                PDU_DATA_ITEM **pOutputData)
{
	struct module *m;
	struct link *l;
	UNUM32 state, r = enter(hMod, hCLL, &m, hCLL == PDU_HANDLE_UNDEF ? NULL : &l);
	if (r)
		return leave(r);
	if (!m->connected)
		return leave(PDU_ERR_MODULE_NOT_CONNECTED);
	if (IoCtlCommandId != IOCTL_SET_ETH_SWITCH_STATE)
		return leave(PDU_ERR_ID_NOT_SUPPORTED);
	if (!pInputData || pInputData->ItemType != PDU_IT_IO_UNUM32 || !pInputData->pData)
		return leave(PDU_ERR_INVALID_PARAMETERS);
	state = *(UNUM32 *)pInputData->pData;
	if (state > 1)
		return leave(PDU_ERR_VALUE_NOT_SUPPORTED);
	if (pOutputData)
		*pOutputData = NULL;
	if (state != m->ethSwitch) {
		m->ethSwitch = state;
		fprintf(stderr, "%s: Ethernet switch %s\n", m->friendly, state ? "on" : "off");
	}
	return leave(PDU_STATUS_NOERROR);
}
