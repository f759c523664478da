/* Stand-in for Mwrf32_U100.dll (serial-port open of the Mingwah U100 reader), used by
 * Km_CardLibrary.KmCardAll.KmCardMHrdu100. A port number of 0 or more opens and gives the
 * reader handle that the mwsrdu100_km stand-in accepts; a negative port fails. */
int ic_init(int port, int baud) { (void)baud; return port >= 0 ? 1 : -1; }
