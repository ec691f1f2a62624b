/*
 * Stand-in for the Windows system libraries ole32 (CoInitialize, CoInitializeSecurity) and winmm
 * (PlaySound), which do not exist on Linux. Mono maps them here with the <dllmap> entries of the
 * program's App.config. There is no COM to initialise on Linux, and no sound device is assumed.
 */

/* HRESULT S_OK: the calling thread is ready for the (managed) COM objects of the stand-in servers. */
unsigned int CoInitialize(int reserved)
{
	return 0;
}

/* HRESULT S_OK: there is no DCOM security to configure in-process. */
unsigned int CoInitializeSecurity(int pVoid, int cAuthSvc, int asAuthSvc, int pReserved1, int dwAuthnLevel,
	int dwImpLevel, int pAuthList, int dwCapabilities, int pReserved3)
{
	return 0;
}

/* BOOL FALSE: the sound was not played (no sound device). */
int PlaySound(const void *pszSound, void *hmod, unsigned int fdwSound)
{
	return 0;
}
