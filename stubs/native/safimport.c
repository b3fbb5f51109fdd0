/* Stand-in for LIRA-CAD's native SafImport.dll, through which the SAF import plug-in asks LIRA-CAD for its
   engine (GetEngine) and application (GetLiraCADApp). The host registers both COM interface pointers with
   SafRegister; they are handed out AddRef'ed, as a returned COM interface must be. */
#include <stddef.h>

typedef struct Unknown Unknown;
struct Unknown
{
    struct
    {
        long (*QueryInterface)(Unknown *, const void *, void **);
        unsigned long (*AddRef)(Unknown *);
        unsigned long (*Release)(Unknown *);
    } *vtbl;
};

static Unknown *engine, *application;

static void keep(Unknown **slot, Unknown *p)
{
    if (*slot)
        (*slot)->vtbl->Release(*slot);
    *slot = p;
}

static Unknown *hand_out(Unknown *p)
{
    if (p)
        p->vtbl->AddRef(p);
    return p;
}

void SafRegister(Unknown *e, Unknown *a)
{
    keep(&engine, e);
    keep(&application, a);
}

Unknown *GetEngine(void)
{
    return hand_out(engine);
}

Unknown *GetLiraCADApp(void)
{
    return hand_out(application);
}
