/* Stand-in for LIRA's native KM.dll entry points (KM kernel start, type-library registration, COM creation).
   The KM classes themselves are managed (Interop.KM): Mono cannot marshal the VARIANT that KmCreateInst
   returns, so KmCreator falls back to them; this export only answers "class not registered". */
#include <stdint.h>
#include <string.h>

static int km_users;

int32_t KmInitialize(void)
{
    km_users++;
    return 0;
}

int32_t KmDeinitialize(void)
{
    if (km_users > 0)
        km_users--;
    return 0;
}

int32_t DllRegisterTypeLib(void)
{
    return 0;
}

int32_t KmCreateInst(const uint16_t *prog_id, void *variant)
{
    (void)prog_id;
    if (variant)
        memset(variant, 0, 16);          /* VT_EMPTY */
    return (int32_t)0x80040154;          /* REGDB_E_CLASSNOTREG */
}
