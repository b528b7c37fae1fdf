/* Stand-in for the COM runtime's ole32 (CoRegisterClassObject, CoCreateInstance) on a machine
   that has no COM: it keeps each registered class factory by CLSID and asks it for new objects. */
#include <string.h>

typedef struct { unsigned int data1; unsigned short data2, data3; unsigned char data4[8]; } GUID;
typedef struct IClassFactory IClassFactory;
typedef struct {
    int (*QueryInterface)(IClassFactory *self, const GUID *iid, void **ppv);
    unsigned int (*AddRef)(IClassFactory *self);
    unsigned int (*Release)(IClassFactory *self);
    int (*CreateInstance)(IClassFactory *self, void *outer, const GUID *iid, void **ppv);
    int (*LockServer)(IClassFactory *self, int lock);
} IClassFactoryVtbl;
struct IClassFactory { IClassFactoryVtbl *vtbl; };

#define MAX_CLASSES 64
static GUID clsids[MAX_CLASSES];
static IClassFactory *factories[MAX_CLASSES];
static int count;

int CoRegisterClassObject(const GUID *clsid, IClassFactory *factory, unsigned int context, unsigned int flags, unsigned int *cookie)
{
    if (count == MAX_CLASSES)
        return (int)0x8007000E; /* E_OUTOFMEMORY */
    factory->vtbl->AddRef(factory);
    clsids[count] = *clsid;
    factories[count] = factory;
    *cookie = ++count;
    return 0;
}

int CoCreateInstance(const GUID *clsid, void *outer, unsigned int context, const GUID *iid, void **ppv)
{
    for (int i = count - 1; i >= 0; i--)
        if (memcmp(&clsids[i], clsid, sizeof(GUID)) == 0)
            return factories[i]->vtbl->CreateInstance(factories[i], outer, iid, ppv);
    *ppv = 0;
    return (int)0x80040154; /* REGDB_E_CLASSNOTREG */
}
