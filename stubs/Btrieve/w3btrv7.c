/*
 * Stands in for the Btrieve client library (w3btrv7.dll of Pervasive PSQL) that the data-quality
 * checks call through DllImport; winapi.dll.config maps the DLL name here under Mono. No Btrieve
 * engine comes with this build, so every call answers status 20: the MicroKernel (record manager)
 * is inactive. The record-length check then reports that it failed, with this status.
 */
#define B_RECORD_MANAGER_INACTIVE 20

short BTRCALL(unsigned short operation, void *posBlock, void *dataBuffer, unsigned int *dataLength,
	void *keyBuffer, unsigned char keyLength, char keyNumber)
{
	return B_RECORD_MANAGER_INACTIVE;
}
