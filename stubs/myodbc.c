/*
 * Stand-in for the MySQL Connector/ODBC driver (not to be had here), built as libmyodbc8w.so.
 * It is linked to Debian's MariaDB ODBC driver (libmaodbc.so), so the driver manager finds every
 * ODBC function there: queries, rows and transactions are MariaDB's. Only SQLGetInfo and
 * SQLGetInfoW are its own: for SQL_DRIVER_NAME they answer this file's name, which contains
 * "myodbc", so that DBDump.GetTableList picks its MySQL query; every other info type is handed on.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <sql.h>
#include <sqlext.h>

static const char NAME[] = "libmyodbc8w.so";

typedef SQLRETURN (*GetInfo)(SQLHDBC, SQLUSMALLINT, SQLPOINTER, SQLSMALLINT, SQLSMALLINT *);

/* Writes NAME in characters of the given size (1: SQLCHAR, 2: SQLWCHAR); max and *len are in bytes. */
static SQLRETURN DriverName(SQLPOINTER value, SQLSMALLINT max, SQLSMALLINT *len, int size)
{
	int n = sizeof NAME - 1, k = max / size - 1, i;
	if (len)
		*len = n * size;
	if (!value || k < 0)
		return SQL_SUCCESS_WITH_INFO;
	if (k > n)
		k = n;
	for (i = 0; i <= k; i++) {
		char c = i < k ? NAME[i] : 0;
		if (size == 1)
			((SQLCHAR *)value)[i] = c;
		else
			((SQLWCHAR *)value)[i] = c;
	}
	return k < n ? SQL_SUCCESS_WITH_INFO : SQL_SUCCESS;
}

SQLRETURN SQL_API SQLGetInfo(SQLHDBC dbc, SQLUSMALLINT type, SQLPOINTER value, SQLSMALLINT max, SQLSMALLINT *len)
{
	if (type == SQL_DRIVER_NAME)
		return DriverName(value, max, len, 1);
	return ((GetInfo)dlsym(RTLD_NEXT, "SQLGetInfo"))(dbc, type, value, max, len);
}

SQLRETURN SQL_API SQLGetInfoW(SQLHDBC dbc, SQLUSMALLINT type, SQLPOINTER value, SQLSMALLINT max, SQLSMALLINT *len)
{
	if (type == SQL_DRIVER_NAME)
		return DriverName(value, max, len, sizeof(SQLWCHAR));
	return ((GetInfo)dlsym(RTLD_NEXT, "SQLGetInfoW"))(dbc, type, value, max, len);
}
