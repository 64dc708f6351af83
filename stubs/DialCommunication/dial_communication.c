/* Stands in for Dial.Communication.dll, the native library through which clients reach the local
 * communication service DialComService, and for the OLE Automation SAFEARRAY calls
 * (SafeArrayCreateVector, SafeArrayDestroy) that Landeno.Communication.Net's SafeArrayMarshaler makes.
 * Messages and their parts are kept for real. The service runs inside this library: clients of one
 * process find each other by id, and the service answers licence queries (ManufFeaturesRequest,
 * ValidManufsRequest) with no flags granted and no countries: it refuses every licence.
 * Strings come in as UTF-16 (CharSet.Unicode); BSTRs are laid out as Mono frees them: a 4-byte
 * length in bytes before the characters, one malloc block. */
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

#define EXPORT __attribute__((visibility("default")))

typedef uint16_t wchr;

/* ---- BSTR and SAFEARRAY in the Windows layout ---- */
enum { VT_R8 = 5, VT_BSTR = 8, VT_UI1 = 17, FADF_BSTR = 0x100 };

typedef struct { uint32_t cElements; int32_t lLbound; } SAFEARRAYBOUND;
typedef struct {
	uint16_t cDims, fFeatures;
	uint32_t cbElements, cLocks;
	void *pvData;
	SAFEARRAYBOUND rgsabound[1];
} SAFEARRAY;

static size_t wlen(const wchr *s) { size_t n = 0; if (s) while (s[n]) n++; return n; }

static wchr *wdup(const wchr *s)
{
	size_t n = wlen(s);
	wchr *d = malloc((n + 1) * sizeof(wchr));
	if (s) memcpy(d, s, n * sizeof(wchr));
	d[n] = 0;
	return d;
}

static int weq(const wchr *a, const wchr *b) { return a && b && wlen(a) == wlen(b) && !memcmp(a, b, wlen(a) * sizeof(wchr)); }

static wchr *wascii(const char *s)
{
	size_t n = strlen(s);
	wchr *d = malloc((n + 1) * sizeof(wchr));
	for (size_t i = 0; i <= n; i++) d[i] = (unsigned char)s[i];
	return d;
}

static wchr *bstr(const wchr *s, size_t n)
{
	uint32_t *p = malloc(4 + n * sizeof(wchr) + sizeof(wchr));
	*p = (uint32_t)(n * sizeof(wchr));
	wchr *d = (wchr *)(p + 1);
	if (n) memcpy(d, s, n * sizeof(wchr));
	d[n] = 0;
	return d;
}

static void bstrfree(wchr *b) { if (b) free((char *)b - 4); }

EXPORT SAFEARRAY *SafeArrayCreateVector(uint16_t vt, int32_t lbound, uint32_t count)
{
	uint32_t size = vt == VT_R8 ? 8 : vt == VT_UI1 ? 1 : vt == VT_BSTR ? sizeof(void *) : 0;
	if (!size) return NULL;
	SAFEARRAY *sa = calloc(1, sizeof(SAFEARRAY));
	sa->cDims = 1;
	sa->fFeatures = vt == VT_BSTR ? FADF_BSTR : 0;
	sa->cbElements = size;
	sa->pvData = calloc(count ? count : 1, size);
	sa->rgsabound[0].cElements = count;
	sa->rgsabound[0].lLbound = lbound;
	return sa;
}

EXPORT int32_t SafeArrayDestroy(SAFEARRAY *sa)
{
	if (!sa) return 0;
	if (sa->fFeatures & FADF_BSTR)
		for (uint32_t i = 0; i < sa->rgsabound[0].cElements; i++) bstrfree(((wchr **)sa->pvData)[i]);
	free(sa->pvData);
	free(sa);
	return 0;
}

/* ---- messages and parts ---- */
/* data types as Landeno.Communication.Net's DataType enum numbers them */
enum { DT_NONE = 0, DT_BOOLEAN = 1, DT_BYTEARRAY = 4, DT_INT32 = 5, DT_UINT32 = 7, DT_LONG = 9, DT_ULONG = 11,
	DT_DOUBLE = 15, DT_DOUBLEARRAY = 16, DT_STRING = 17 };

typedef struct Part {
	wchr *name;
	int32_t number, type;
	union { uint8_t b; int32_t i; uint32_t u; int64_t l; uint64_t ul; double d; } v;
	void *data; /* string (UTF-16, ends in 0), double or byte array */
	uint32_t size; /* bytes of the value */
	struct Part **parts;
	int32_t count;
} Part;

typedef struct { int32_t typeId; Part root; } Message;

static void partClear(Part *p)
{
	for (int32_t i = 0; i < p->count; i++) { partClear(p->parts[i]); free(p->parts[i]); }
	free(p->parts);
	free(p->name);
	free(p->data);
}

static void partCopy(Part *d, const Part *s)
{
	*d = *s;
	d->name = s->name ? wdup(s->name) : NULL;
	if (s->data) { d->data = malloc(s->size + sizeof(wchr)); memcpy(d->data, s->data, s->size + sizeof(wchr)); }
	d->parts = s->count ? malloc(s->count * sizeof(Part *)) : NULL;
	for (int32_t i = 0; i < s->count; i++) { d->parts[i] = malloc(sizeof(Part)); partCopy(d->parts[i], s->parts[i]); }
}

static Part *partAdd(Part *parent, const wchr *name, int32_t number, int32_t type)
{
	Part *p = calloc(1, sizeof(Part));
	p->name = wdup(name);
	p->number = number;
	p->type = type;
	parent->parts = realloc(parent->parts, (parent->count + 1) * sizeof(Part *));
	parent->parts[parent->count++] = p;
	return p;
}

static Part *partAddData(Part *parent, const wchr *name, int32_t number, int32_t type, const void *data, uint32_t size)
{
	Part *p = partAdd(parent, name, number, type);
	p->size = size;
	p->data = calloc(1, size + sizeof(wchr)); /* the extra 0 ends a string */
	if (size) memcpy(p->data, data, size);
	return p;
}

static int hasPart(const Part *p, const wchr *name, int byName, int32_t number, int byNumber)
{
	for (int32_t i = 0; i < p->count; i++)
		if ((!byName || weq(p->parts[i]->name, name)) && (!byNumber || p->parts[i]->number == number)) return 1;
	return 0;
}

static Message *messageNew(int32_t typeId) { Message *m = calloc(1, sizeof(Message)); m->typeId = typeId; return m; }

EXPORT Message *messageCreate(int32_t typeId) { return messageNew(typeId); }
EXPORT void messageDestroy(Message *m) { if (m) { partClear(&m->root); free(m); } }
EXPORT Message *messageClone(const Message *m)
{
	if (!m) return NULL;
	Message *c = messageNew(m->typeId);
	partCopy(&c->root, &m->root);
	return c;
}
EXPORT int32_t messageGetTypeId(const Message *m) { return m->typeId; }
EXPORT int32_t messageGetPartCount(const Message *m) { return m->root.count; }
EXPORT Part *messageGetPart(const Message *m, int32_t i) { return i >= 0 && i < m->root.count ? m->root.parts[i] : NULL; }
EXPORT uint8_t messageHasPartByName(const Message *m, const wchr *n) { return hasPart(&m->root, n, 1, 0, 0); }
EXPORT uint8_t messageHasPartByNumber(const Message *m, int32_t no) { return hasPart(&m->root, NULL, 0, no, 1); }
EXPORT uint8_t messageHasPartByNameAndNumber(const Message *m, const wchr *n, int32_t no) { return hasPart(&m->root, n, 1, no, 1); }

/* The Add functions of a message and of a part differ only in the parent: one body serves both. */
#define ADDERS(prefix, T, ROOT) \
EXPORT Part *prefix##AddEmptyPart(T *o, const wchr *n, int32_t no) { return partAdd(ROOT, n, no, DT_NONE); } \
EXPORT Part *prefix##AddStringPart(T *o, const wchr *n, const wchr *s, int32_t no) \
	{ return partAddData(ROOT, n, no, DT_STRING, s, (uint32_t)(wlen(s) * sizeof(wchr))); } \
EXPORT Part *prefix##AddInt32Part(T *o, const wchr *n, int32_t x, int32_t no) \
	{ Part *p = partAdd(ROOT, n, no, DT_INT32); p->v.i = x; p->size = 4; return p; } \
EXPORT Part *prefix##AddUInt32Part(T *o, const wchr *n, uint32_t x, int32_t no) \
	{ Part *p = partAdd(ROOT, n, no, DT_UINT32); p->v.u = x; p->size = 4; return p; } \
EXPORT Part *prefix##AddInt64Part(T *o, const wchr *n, int64_t x, int32_t no) \
	{ Part *p = partAdd(ROOT, n, no, DT_LONG); p->v.l = x; p->size = 8; return p; } \
EXPORT Part *prefix##AddUInt64Part(T *o, const wchr *n, uint64_t x, int32_t no) \
	{ Part *p = partAdd(ROOT, n, no, DT_ULONG); p->v.ul = x; p->size = 8; return p; } \
EXPORT Part *prefix##AddDoublePart(T *o, const wchr *n, double x, int32_t no) \
	{ Part *p = partAdd(ROOT, n, no, DT_DOUBLE); p->v.d = x; p->size = 8; return p; } \
EXPORT Part *prefix##AddDoubleArrayPart(T *o, const wchr *n, const double *x, int32_t count, int32_t no) \
	{ return partAddData(ROOT, n, no, DT_DOUBLEARRAY, x, (uint32_t)count * 8); } \
EXPORT Part *prefix##AddByteArrayPart(T *o, const wchr *n, const uint8_t *x, uint32_t count, int32_t no) \
	{ return partAddData(ROOT, n, no, DT_BYTEARRAY, x, count); }

ADDERS(message, Message, &o->root)
ADDERS(messagePart, Part, o)

/* Message.cs declares the bool as one byte (I1), MessagePart.cs as Mono's default 4-byte BOOL. */
EXPORT Part *messageAddBooleanPart(Message *o, const wchr *n, uint8_t x, int32_t no)
	{ Part *p = partAdd(&o->root, n, no, DT_BOOLEAN); p->v.b = x != 0; p->size = 1; return p; }
EXPORT Part *messagePartAddBooleanPart(Part *o, const wchr *n, int32_t x, int32_t no)
	{ Part *p = partAdd(o, n, no, DT_BOOLEAN); p->v.b = x != 0; p->size = 1; return p; }

EXPORT wchr *messagePartGetName(const Part *p) { return bstr(p->name, wlen(p->name)); }
EXPORT int32_t messagePartGetNumber(const Part *p) { return p->number; }
EXPORT int32_t messagePartGetSize(const Part *p) { return (int32_t)p->size; }
EXPORT int32_t messagePartGetDataType(const Part *p) { return p->type; }
EXPORT int32_t messagePartGetPartCount(const Part *p) { return p->count; }
EXPORT Part *messagePartGetPart(const Part *p, int32_t i) { return i >= 0 && i < p->count ? p->parts[i] : NULL; }
EXPORT uint8_t messagePartHasPartByName(const Part *p, const wchr *n) { return hasPart(p, n, 1, 0, 0); }
EXPORT uint8_t messagePartHasPartByNumber(const Part *p, int32_t no) { return hasPart(p, NULL, 0, no, 1); }
EXPORT uint8_t messagePartHasPartByNameAndNumber(const Part *p, const wchr *n, int32_t no) { return hasPart(p, n, 1, no, 1); }

/* Numbers convert into each other as C casts them; other types read as 0. */
static double asDouble(const Part *p)
{
	switch (p->type) {
	case DT_BOOLEAN: return p->v.b; case DT_INT32: return p->v.i; case DT_UINT32: return p->v.u;
	case DT_LONG: return (double)p->v.l; case DT_ULONG: return (double)p->v.ul; case DT_DOUBLE: return p->v.d;
	default: return 0;
	}
}
static int64_t asLong(const Part *p)
{
	switch (p->type) {
	case DT_ULONG: return (int64_t)p->v.ul; case DT_LONG: return p->v.l; case DT_DOUBLE: return (int64_t)p->v.d;
	default: return (int64_t)asDouble(p);
	}
}

EXPORT uint8_t messagePartGetAsBoolean(const Part *p) { return asLong(p) != 0; }
EXPORT int32_t messagePartGetAsInt32(const Part *p) { return (int32_t)asLong(p); }
EXPORT uint32_t messagePartGetAsUInt32(const Part *p) { return (uint32_t)asLong(p); }
EXPORT int64_t messagePartGetAsInt64(const Part *p) { return asLong(p); }
EXPORT uint64_t messagePartGetAsUInt64(const Part *p) { return p->type == DT_ULONG ? p->v.ul : (uint64_t)asLong(p); }
EXPORT double messagePartGetAsDouble(const Part *p) { return asDouble(p); }

EXPORT wchr *messagePartGetAsString(const Part *p)
{
	if (p->type == DT_STRING) return bstr(p->data, p->size / sizeof(wchr));
	char text[40] = "";
	switch (p->type) {
	case DT_BOOLEAN: strcpy(text, p->v.b ? "True" : "False"); break;
	case DT_INT32: case DT_UINT32: case DT_LONG: snprintf(text, sizeof text, "%lld", (long long)asLong(p)); break;
	case DT_ULONG: snprintf(text, sizeof text, "%llu", (unsigned long long)p->v.ul); break;
	case DT_DOUBLE: snprintf(text, sizeof text, "%.17g", p->v.d); break;
	}
	wchr *w = wascii(text), *b = bstr(w, wlen(w));
	free(w);
	return b;
}

static SAFEARRAY *arrayOf(const Part *p, int type, uint16_t vt, uint32_t esize)
{
	uint32_t n = p->type == type ? p->size / esize : 0;
	SAFEARRAY *sa = SafeArrayCreateVector(vt, 0, n);
	if (n) memcpy(sa->pvData, p->data, p->size);
	return sa;
}
EXPORT SAFEARRAY *messagePartGetAsByteArray(const Part *p) { return arrayOf(p, DT_BYTEARRAY, VT_UI1, 1); }
EXPORT SAFEARRAY *messagePartGetAsDoubleArray(const Part *p) { return arrayOf(p, DT_DOUBLEARRAY, VT_R8, 8); }

/* ---- message types: ids, names, whether the service answers them ---- */
enum { MT_MANUF_FEATURES_REQUEST = 1, MT_MANUF_FEATURES_REPLY, MT_VALID_MANUFS_REQUEST, MT_VALID_MANUFS_REPLY, MT_CLIENT_INFORMATION };
static const struct { const char *name; uint8_t hasReply; } types[] = {
	{ "", 0 }, { "ManufFeaturesRequest", 1 }, { "ManufFeaturesReply", 0 }, { "ValidManufsRequest", 1 },
	{ "ValidManufsReply", 0 }, { "ClientInformation", 0 } };
#define TYPE_OK(id) ((id) > 0 && (id) < (int32_t)(sizeof types / sizeof *types))

EXPORT uint8_t messageTypeHasReply(int32_t id) { return TYPE_OK(id) && types[id].hasReply; }
EXPORT wchr *messageTypeName(int32_t id)
{
	wchr *w = wascii(TYPE_OK(id) ? types[id].name : ""), *b = bstr(w, wlen(w));
	free(w);
	return b;
}

/* ---- clients and the service ---- */
/* The callback table in the field order of Landeno.Communication.Net's NativeCommunicationHandler. */
typedef struct {
	wchr *(*getName)(int32_t langId);
	wchr *(*getDescription)(int32_t langId);
	SAFEARRAY *(*getIcon)(int32_t langId);
	SAFEARRAY *(*getLogo)(int32_t langId);
	void (*onConnected)(SAFEARRAY *acceptedFlags, int32_t major, int32_t minor, int32_t build);
	void (*onDisconnected)(void);
	void (*onRejected)(void);
	void (*onMessageReceived)(const wchr *source, Message *message);
	uint8_t (*onMessageReceivedWithReply)(const wchr *source, Message *message, Message **reply);
	void (*onAsyncMessageReceived)(const wchr *source, Message *message, int64_t asyncId);
} Handler;

typedef struct Pending { wchr *source; Message *reply; int64_t asyncId; struct Pending *next; } Pending;

typedef struct Client {
	wchr *id;
	wchr **flags;
	uint32_t flagCount;
	Handler handler;
	int32_t processId;
	Pending *pending;
	struct Client *next;
} Client;

typedef struct { Client *communicator; } Framework;

enum { VERSION_MAJOR = 1, VERSION_MINOR = 3, VERSION_BUILD = 1 };

static pthread_mutex_t lock;
static pthread_once_t lockOnce = PTHREAD_ONCE_INIT;
static Client *clients;
static int64_t lastAsyncId;

static void lockInit(void)
{
	pthread_mutexattr_t a;
	pthread_mutexattr_init(&a);
	pthread_mutexattr_settype(&a, PTHREAD_MUTEX_RECURSIVE); /* handlers may send from a callback */
	pthread_mutex_init(&lock, &a);
}
static void enter(void) { pthread_once(&lockOnce, lockInit); pthread_mutex_lock(&lock); }
static void leave(void) { pthread_mutex_unlock(&lock); }

static SAFEARRAY *bstrArray(wchr **items, uint32_t n)
{
	SAFEARRAY *sa = SafeArrayCreateVector(VT_BSTR, 0, n);
	for (uint32_t i = 0; i < n; i++) ((wchr **)sa->pvData)[i] = bstr(items[i], wlen(items[i]));
	return sa;
}

static wchr **arrayItems(const SAFEARRAY *sa) { return sa ? (wchr **)sa->pvData : NULL; }
static uint32_t arrayCount(const SAFEARRAY *sa) { return sa ? sa->rgsabound[0].cElements : 0; }

static int hasFlag(const Client *c, const wchr *flag)
{
	for (uint32_t i = 0; i < c->flagCount; i++) if (weq(c->flags[i], flag)) return 1;
	return 0;
}

static int named(const wchr *w, const char *s)
{
	while (*s && w && *w == (unsigned char)*s) { w++; s++; }
	return w && !*w && !*s;
}

static Client *find(const wchr *id)
{
	for (Client *c = clients; c; c = c->next) if (weq(c->id, id)) return c;
	return NULL;
}

static Client *connect(const wchr *name, const SAFEARRAY *flags, const Handler *handler)
{
	Client *c = calloc(1, sizeof(Client));
	c->id = wdup(name);
	c->flagCount = arrayCount(flags);
	c->flags = calloc(c->flagCount ? c->flagCount : 1, sizeof(wchr *));
	for (uint32_t i = 0; i < c->flagCount; i++) c->flags[i] = wdup(arrayItems(flags)[i]);
	if (handler) c->handler = *handler; /* the managed table is marshalled for the call only */
	c->processId = (int32_t)getpid();
	enter();
	c->next = clients;
	clients = c;
	leave();
	if (c->handler.onConnected) {
		SAFEARRAY *accepted = bstrArray(c->flags, c->flagCount);
		c->handler.onConnected(accepted, VERSION_MAJOR, VERSION_MINOR, VERSION_BUILD);
		SafeArrayDestroy(accepted);
	}
	return c;
}

static void disconnect(Client *c)
{
	if (!c) return;
	enter();
	for (Client **p = &clients; *p; p = &(*p)->next) if (*p == c) { *p = c->next; break; }
	leave();
	for (uint32_t i = 0; i < c->flagCount; i++) free(c->flags[i]);
	while (c->pending) { Pending *p = c->pending; c->pending = p->next; messageDestroy(p->reply); free(p->source); free(p); }
	free(c->flags);
	free(c->id);
	free(c);
}

/* A message handed to a client is its own copy: the managed Message frees it. */
static void deliver(Client *from, Client *to, const Message *m)
{
	if (to != from && to->handler.onMessageReceived) to->handler.onMessageReceived(from->id, messageClone(m));
}

static int request(Client *from, Client *to, const Message *m, Message **reply)
{
	*reply = NULL;
	if (!messageTypeHasReply(m->typeId)) { deliver(from, to, m); return 1; }
	if (!to->handler.onMessageReceivedWithReply) return 0;
	Message *answer = NULL;
	return to->handler.onMessageReceivedWithReply(from->id, messageClone(m), &answer) && (*reply = answer) != NULL;
}

/* The service's own answers. Licence queries get the refusal: the manufacturer comes back without a
 * single Flag part, and the list of valid manufacturers (with their licence countries) is empty. */
static int serviceAnswer(const Message *m, Message **reply)
{
	*reply = NULL;
	if (m->typeId == MT_MANUF_FEATURES_REQUEST) {
		*reply = messageNew(MT_MANUF_FEATURES_REPLY);
		for (int32_t i = 0; i < m->root.count; i++) {
			const Part *p = m->root.parts[i];
			if (p->type == DT_STRING && named(p->name, "ManufName"))
				partAddData(&(*reply)->root, p->name, p->number, DT_STRING, p->data, p->size);
		}
		return 1;
	}
	if (m->typeId == MT_VALID_MANUFS_REQUEST) {
		*reply = messageNew(MT_VALID_MANUFS_REPLY);
		return 1;
	}
	return 0;
}

EXPORT Framework *frameworkCreate(const wchr *name, const wchr *secureKey, const SAFEARRAY *flags, const Handler *handler, uint8_t startCommunicator)
{
	Framework *f = calloc(1, sizeof(Framework));
	if (startCommunicator) f->communicator = connect(name, flags, handler);
	return f;
}

EXPORT void frameworkDestroy(Framework *f) { if (f) { disconnect(f->communicator); free(f); } }

/* Runs func with the communicator, then hands over the async replies that came in meanwhile. */
EXPORT uint8_t frameworkCommunicate(Framework *f, void (*func)(Client *communicator))
{
	if (!f || !f->communicator) return 0;
	Client *c = f->communicator;
	func(c);
	enter();
	Pending *p = c->pending;
	c->pending = NULL;
	leave();
	while (p) {
		Pending *next = p->next;
		if (c->handler.onAsyncMessageReceived) c->handler.onAsyncMessageReceived(p->source, p->reply, p->asyncId);
		else messageDestroy(p->reply);
		free(p->source);
		free(p);
		p = next;
	}
	return 1;
}

EXPORT SAFEARRAY *frameworkGetClientIDsForFlag(Framework *f, const wchr *flag)
{
	enter();
	uint32_t n = 0;
	for (Client *c = clients; c; c = c->next) n += hasFlag(c, flag);
	SAFEARRAY *sa = SafeArrayCreateVector(VT_BSTR, 0, n);
	n = 0;
	for (Client *c = clients; c; c = c->next) if (hasFlag(c, flag)) ((wchr **)sa->pvData)[n++] = bstr(c->id, wlen(c->id));
	leave();
	return sa;
}

EXPORT wchr *frameworkGetVersionString(void)
{
	char text[32];
	snprintf(text, sizeof text, "%d.%d.%d", VERSION_MAJOR, VERSION_MINOR, VERSION_BUILD);
	wchr *w = wascii(text), *b = bstr(w, wlen(w));
	free(w);
	return b;
}

EXPORT void frameworkGetVersion(int32_t *major, int32_t *minor, int32_t *build)
{
	*major = VERSION_MAJOR; *minor = VERSION_MINOR; *build = VERSION_BUILD;
}

EXPORT Client *communicatorCreate(const wchr *name, const wchr *secureKey, const SAFEARRAY *flags, const Handler *handler)
{
	return connect(name, flags, handler);
}

EXPORT void communicatorDestroy(Client *c) { disconnect(c); }

EXPORT uint8_t communicatorSend(Client *c, const Message *m, Message **reply) { return serviceAnswer(m, reply); }

EXPORT uint8_t communicatorSendTo(Client *c, const wchr *destination, const Message *m, Message **reply)
{
	*reply = NULL;
	enter();
	Client *to = find(destination);
	int ok = to && request(c, to, m, reply);
	leave();
	return ok;
}

EXPORT uint8_t communicatorSendToMany(Client *c, const SAFEARRAY *destinations, const Message *m)
{
	int ok = 1;
	enter();
	for (uint32_t i = 0; i < arrayCount(destinations); i++) {
		Client *to = find(arrayItems(destinations)[i]);
		if (to) deliver(c, to, m); else ok = 0;
	}
	leave();
	return ok;
}

EXPORT uint8_t communicatorSendAsyncTo(Client *c, const wchr *destination, const Message *m, int64_t *asyncId)
{
	Message *reply;
	enter();
	Client *to = find(destination);
	int ok = to && request(c, to, m, &reply);
	if (ok) {
		Pending *p = calloc(1, sizeof(Pending)), **end = &c->pending;
		p->source = wdup(to->id);
		p->reply = reply ? reply : messageNew(m->typeId);
		p->asyncId = *asyncId = ++lastAsyncId;
		while (*end) end = &(*end)->next;
		*end = p;
	}
	leave();
	return ok;
}

static uint8_t broadcast(Client *c, const Message *m, const wchr *const *flags, uint32_t flagCount, int all)
{
	enter();
	for (Client *to = clients; to; to = to->next) {
		int wanted = all;
		for (uint32_t i = 0; i < flagCount && !wanted; i++) wanted = hasFlag(to, flags[i]);
		if (wanted) deliver(c, to, m);
	}
	leave();
	return 1;
}

EXPORT uint8_t communicatorSendBroadcast(Client *c, const Message *m) { return broadcast(c, m, NULL, 0, 1); }
EXPORT uint8_t communicatorSendBroadcastWithFlag(Client *c, const Message *m, const wchr *flag) { return broadcast(c, m, &flag, 1, 0); }
EXPORT uint8_t communicatorSendBroadcastWithFlags(Client *c, const Message *m, const SAFEARRAY *flags)
{
	return broadcast(c, m, (const wchr *const *)arrayItems(flags), arrayCount(flags), 0);
}

static void addText(Message *m, const char *name, wchr *text)
{
	wchr *n = wascii(name);
	if (text) partAddData(&m->root, n, 0, DT_STRING, text, (uint32_t)(wlen(text) * sizeof(wchr)));
	free(n);
	bstrfree(text);
}

static void addImage(Message *m, const char *name, SAFEARRAY *image)
{
	wchr *n = wascii(name);
	if (image) partAddData(&m->root, n, 0, DT_BYTEARRAY, image->pvData, arrayCount(image));
	free(n);
	SafeArrayDestroy(image);
}

/* The service asks the client itself for its name, description, icon and logo. */
EXPORT uint8_t communicatorGetClientInformation(Client *c, const wchr *clientId, int32_t langId, Message **reply)
{
	*reply = NULL;
	enter();
	Client *of = find(clientId);
	if (of) {
		Message *m = messageNew(MT_CLIENT_INFORMATION);
		addText(m, "Name", of->handler.getName ? of->handler.getName(langId) : NULL);
		addText(m, "Description", of->handler.getDescription ? of->handler.getDescription(langId) : NULL);
		addImage(m, "Icon", of->handler.getIcon ? of->handler.getIcon(langId) : NULL);
		addImage(m, "Logo", of->handler.getLogo ? of->handler.getLogo(langId) : NULL);
		*reply = m;
	}
	leave();
	return of != NULL;
}

EXPORT SAFEARRAY *communicatorGetClientsFromProcessId(Client *c, int32_t processId)
{
	enter();
	uint32_t n = 0;
	for (Client *o = clients; o; o = o->next) n += o->processId == processId;
	SAFEARRAY *sa = SafeArrayCreateVector(VT_BSTR, 0, n);
	n = 0;
	for (Client *o = clients; o; o = o->next) if (o->processId == processId) ((wchr **)sa->pvData)[n++] = bstr(o->id, wlen(o->id));
	leave();
	return sa;
}

EXPORT uint8_t communicatorIsSet(Client *c, const wchr *flag) { return hasFlag(c, flag); }

/* ---- files: a message saved as a luminaire, light shaping part, module or lamp ---- */
/* Layout: "DCFM", kind, the saving client's id, then the message (type id, part tree). */
enum { KIND_LUMINAIRE = 1, KIND_LIGHT_SHAPING_PART, KIND_MODULE, KIND_LAMP };

static FILE *openFile(const wchr *name, const char *mode)
{
	size_t n = wlen(name), o = 0;
	char *path = malloc(n * 3 + 1);
	for (size_t i = 0; i < n; i++) { /* UTF-16 to UTF-8 (surrogate pairs joined) */
		uint32_t u = name[i];
		if (u >= 0xD800 && u < 0xDC00 && i + 1 < n) u = 0x10000 + ((u - 0xD800) << 10) + (name[++i] - 0xDC00);
		if (u < 0x80) path[o++] = (char)u;
		else if (u < 0x800) { path[o++] = (char)(0xC0 | u >> 6); path[o++] = (char)(0x80 | (u & 0x3F)); }
		else if (u < 0x10000) { path[o++] = (char)(0xE0 | u >> 12); path[o++] = (char)(0x80 | (u >> 6 & 0x3F)); path[o++] = (char)(0x80 | (u & 0x3F)); }
		else { path[o++] = (char)(0xF0 | u >> 18); path[o++] = (char)(0x80 | (u >> 12 & 0x3F)); path[o++] = (char)(0x80 | (u >> 6 & 0x3F)); path[o++] = (char)(0x80 | (u & 0x3F)); }
	}
	path[o] = 0;
	FILE *f = fopen(path, mode);
	free(path);
	return f;
}

static void writeText(FILE *f, const wchr *s) { uint32_t n = (uint32_t)wlen(s); fwrite(&n, 4, 1, f); fwrite(s, sizeof(wchr), n, f); }

static void writePart(FILE *f, const Part *p)
{
	writeText(f, p->name);
	fwrite(&p->number, 4, 1, f); fwrite(&p->type, 4, 1, f); fwrite(&p->v, sizeof p->v, 1, f); fwrite(&p->size, 4, 1, f);
	if (p->data) fwrite(p->data, 1, p->size, f);
	fwrite(&p->count, 4, 1, f);
	for (int32_t i = 0; i < p->count; i++) writePart(f, p->parts[i]);
}

static int readText(FILE *f, wchr **s)
{
	uint32_t n;
	if (fread(&n, 4, 1, f) != 1 || n > (1u << 24)) return 0;
	*s = calloc(n + 1, sizeof(wchr));
	return fread(*s, sizeof(wchr), n, f) == n;
}

static int readPart(FILE *f, Part *p)
{
	int32_t count;
	if (!readText(f, &p->name) || fread(&p->number, 4, 1, f) != 1 || fread(&p->type, 4, 1, f) != 1 ||
		fread(&p->v, sizeof p->v, 1, f) != 1 || fread(&p->size, 4, 1, f) != 1 || p->size > (1u << 30)) return 0;
	if (p->type == DT_STRING || p->type == DT_DOUBLEARRAY || p->type == DT_BYTEARRAY) {
		p->data = calloc(1, p->size + sizeof(wchr));
		if (fread(p->data, 1, p->size, f) != p->size) return 0;
	}
	if (fread(&count, 4, 1, f) != 1 || count < 0) return 0;
	for (int32_t i = 0; i < count; i++) {
		Part child = { 0 };
		int ok = readPart(f, &child);
		p->parts = realloc(p->parts, (p->count + 1) * sizeof(Part *));
		p->parts[p->count] = malloc(sizeof(Part));
		*p->parts[p->count++] = child;
		if (!ok) return 0;
	}
	return 1;
}

static uint8_t save(const wchr *fileName, const Message *m, const Client *c, uint8_t kind)
{
	if (!m || !c) return 0;
	FILE *f = openFile(fileName, "wb");
	if (!f) return 0;
	fwrite("DCFM", 1, 4, f);
	fwrite(&kind, 1, 1, f);
	writeText(f, c->id);
	fwrite(&m->typeId, 4, 1, f);
	writePart(f, &m->root);
	return fclose(f) == 0;
}

EXPORT uint8_t saveLuminaire(const wchr *n, const Message *m, const Client *c) { return save(n, m, c, KIND_LUMINAIRE); }
EXPORT uint8_t saveLightShapingPart(const wchr *n, const Message *m, const Client *c) { return save(n, m, c, KIND_LIGHT_SHAPING_PART); }
EXPORT uint8_t saveModule(const wchr *n, const Message *m, const Client *c) { return save(n, m, c, KIND_MODULE); }
EXPORT uint8_t saveLamp(const wchr *n, const Message *m, const Client *c) { return save(n, m, c, KIND_LAMP); }

static uint8_t loadFile(const wchr *fileName, Message **message, int summary)
{
	*message = NULL;
	FILE *f = openFile(fileName, "rb");
	if (!f) return 0;
	char magic[5] = "";
	uint8_t kind;
	wchr *saver = NULL;
	Message *m = messageNew(0);
	int ok = fread(magic, 1, 4, f) == 4 && !memcmp(magic, "DCFM", 4) && fread(&kind, 1, 1, f) == 1 &&
		readText(f, &saver) && fread(&m->typeId, 4, 1, f) == 1;
	if (ok) {
		free(saver);
		saver = NULL;
		/* the root's own fields are read like any part; a summary drops the grandchildren */
		ok = readPart(f, &m->root);
		if (ok && summary)
			for (int32_t i = 0; i < m->root.count; i++) {
				Part *p = m->root.parts[i];
				for (int32_t j = 0; j < p->count; j++) { partClear(p->parts[j]); free(p->parts[j]); }
				free(p->parts); p->parts = NULL; p->count = 0;
			}
	}
	free(saver);
	fclose(f);
	if (!ok) { messageDestroy(m); return 0; }
	*message = m;
	return 1;
}

EXPORT uint8_t load(const wchr *fileName, Message **message) { return loadFile(fileName, message, 0); }
EXPORT uint8_t loadSummary(const wchr *fileName, Message **message) { return loadFile(fileName, message, 1); }
