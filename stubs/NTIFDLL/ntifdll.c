/* Stand-in for Mazak's NTIFDLL.dll (the MTConnect/NC interface library), which is not available here.
 * Built with gcc into libNTIFDLL.so, the name Mono's DllImport("NTIFDLL.dll") resolution finds beside the
 * calling assembly. It simulates one machine whose values come from the run's input: a text file of
 * "key=hex bytes" lines named by the environment variable NTIFDLL_INPUT (default: NTIFDLL.txt in the working
 * directory), read on each connect. A read call copies the bytes of its key - the function name, then its
 * head, number or range (e.g. "MazGetFeed.1", "MazGetRangedCmnVar.1.100") - into the caller's data as laid
 * out by Ntif.cs; a missing key answers MAZERR_NONE. Writes of plain values store their bytes under the key
 * that reads them back. If the input holds "certify" (the vendor code, application name and password, as
 * text parted by commas), MazConnect_s refuses other credentials with MAZERR_CERTIFY_ERR. */
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define MAZERR_OK 0
#define MAZERR_SOCK (-10)
#define MAZERR_HNDL (-20)
#define MAZERR_NONE (-52)
#define MAZERR_CERTIFY_ERR (-120)
#define MAX_LINES 4096

typedef struct { char vendorCode[33]; char dummy[7]; char appName[33]; char dummy2[7]; char userPasswd[33]; char dummy3[15]; } MAZ_CERTIFY;

static char *lines[MAX_LINES];
static int line_count;
static unsigned short last_handle;
static unsigned char open_handles[65536];

static void read_input(void)
{
    const char *path = getenv("NTIFDLL_INPUT");
    char buffer[65536];
    FILE *file = fopen(path ? path : "NTIFDLL.txt", "r");
    while (line_count > 0)
        free(lines[--line_count]);
    if (!file)
        return;
    while (line_count < MAX_LINES && fgets(buffer, sizeof buffer, file))
        if (strchr(buffer, '='))
            lines[line_count++] = strdup(strtok(buffer, "\r\n"));
    fclose(file);
}

/* The value of key, or NULL; the last line of a key wins. */
static const char *value(const char *key)
{
    size_t length = strlen(key);
    for (int i = line_count - 1; i >= 0; i--)
        if (strncmp(lines[i], key, length) == 0 && lines[i][length] == '=')
            return lines[i] + length + 1;
    return NULL;
}

static void format_key(char *key, size_t size, const char *format, va_list args)
{
    vsnprintf(key, size, format, args);
}

/* Copies the bytes of the key built from format into data. */
static short get(unsigned short hndl, void *data, const char *format, ...)
{
    char key[160];
    va_list args;
    const char *hex;
    unsigned int byte;
    if (!open_handles[hndl])
        return MAZERR_HNDL;
    va_start(args, format);
    format_key(key, sizeof key, format, args);
    va_end(args);
    if (!(hex = value(key)))
        return MAZERR_NONE;
    for (unsigned char *out = data; sscanf(hex, "%2x", &byte) == 1; hex += 2)
        *out++ = (unsigned char)byte;
    return MAZERR_OK;
}

/* Stores size bytes of data under the key built from format, so that get reads them back. */
static short set(unsigned short hndl, const void *data, size_t size, const char *format, ...)
{
    char key[160];
    va_list args;
    char *line;
    if (!open_handles[hndl])
        return MAZERR_HNDL;
    va_start(args, format);
    format_key(key, sizeof key, format, args);
    va_end(args);
    if (line_count == MAX_LINES || !(line = malloc(strlen(key) + 2 + 2 * size)))
        return MAZERR_NONE;
    char *end = line + sprintf(line, "%s=", key);
    for (size_t i = 0; i < size; i++)
        end += sprintf(end, "%02x", ((const unsigned char *)data)[i]);
    lines[line_count++] = line;
    return MAZERR_OK;
}

/* A call that changes the machine without data to read back: it needs an open handle. */
static short act(unsigned short hndl)
{
    return open_handles[hndl] ? MAZERR_OK : MAZERR_HNDL;
}

short MazConnect(unsigned short *hndl, const char *ipaddress, unsigned short port, unsigned short timeout)
{
    read_input();
    if (line_count == 0)
        return MAZERR_SOCK;
    *hndl = ++last_handle ? last_handle : ++last_handle;
    open_handles[*hndl] = 1;
    return MAZERR_OK;
}

int MazConnect_s(unsigned short *hndl, const char *ipaddress, unsigned short port, unsigned short timeout, MAZ_CERTIFY certify)
{
    char given[128];
    const char *expected;
    read_input();
    snprintf(given, sizeof given, "%.33s,%.33s,%.33s", certify.vendorCode, certify.appName, certify.userPasswd);
    if ((expected = value("certify")) && strcmp(expected, given) != 0)
        return MAZERR_CERTIFY_ERR;
    return MazConnect(hndl, ipaddress, port, timeout);
}

short MazDisconnect(unsigned short hndl)
{
    short result = act(hndl);
    open_handles[hndl] = 0;
    return result;
}
short MazSetTimeout(unsigned short hndl, unsigned short timeout)
{
    return act(hndl);
}

short MazGetAxisName(unsigned short hndl, void *alldata)
{
    return get(hndl, alldata, "MazGetAxisName");
}

short MazGetMachineUnit(unsigned short hndl, void *num)
{
    return get(hndl, num, "MazGetMachineUnit");
}

short MazGetCurrentPos(unsigned short hdnl, void *alldata)
{
    return get(hdnl, alldata, "MazGetCurrentPos");
}

short MazGetRemain(unsigned short hndl, void *alldata)
{
    return get(hndl, alldata, "MazGetRemain");
}

short MazGetMachinePos(unsigned short hndl, void *alldata)
{
    return get(hndl, alldata, "MazGetMachinePos");
}

short MazGetPositionInfo(unsigned short hndl, void *alldata)
{
    return get(hndl, alldata, "MazGetPositionInfo");
}

short MazGetRunMode(unsigned short hndl, unsigned short head, void *num)
{
    return get(hndl, num, "MazGetRunMode.%u", head);
}

short MazGetMainPro(unsigned short hndl, unsigned short head, void *pro)
{
    return get(hndl, pro, "MazGetMainPro.%u", head);
}

short MazSetMainPro(unsigned short hndl, unsigned short head, const char *wno)
{
    return act(hndl);
}

short MazGetRunningPro(unsigned short hndl, unsigned short head, void *pro)
{
    return get(hndl, pro, "MazGetRunningPro.%u", head);
}

short MazGetRunningPro2(unsigned short hndl, unsigned short head, void *pro)
{
    return get(hndl, pro, "MazGetRunningPro2.%u", head);
}

short MazGetSpindleLoad(unsigned short hndl, unsigned short spindle, void *data)
{
    return get(hndl, data, "MazGetSpindleLoad.%u", spindle);
}

short MazGetAxisLoad(unsigned short hndl, void *alldata)
{
    return get(hndl, alldata, "MazGetAxisLoad");
}

short MazGetOrderSpindleRev(unsigned short hndl, unsigned short head, void *data)
{
    return get(hndl, data, "MazGetOrderSpindleRev.%u", head);
}

short MazGetCurrentSpindleRev(unsigned short hndl, unsigned short spindle, void *data)
{
    return get(hndl, data, "MazGetCurrentSpindleRev.%u", spindle);
}

short MazGetFeed(unsigned short hndl, unsigned short head, void *data)
{
    return get(hndl, data, "MazGetFeed.%u", head);
}

short MazGetFeedOverRide(unsigned short hndl, unsigned short head, void *data)
{
    return get(hndl, data, "MazGetFeedOverRide.%u", head);
}

short MazGetRapidOverRide(unsigned short hndl, unsigned short head, void *data)
{
    return get(hndl, data, "MazGetRapidOverRide.%u", head);
}

short MazGetSpindleOverRide(unsigned short hndl, unsigned short spindle, void *data)
{
    return get(hndl, data, "MazGetSpindleOverRide.%u", spindle);
}

short MazGetCurrentTool(unsigned short hndl, unsigned short head, void *tool)
{
    return get(hndl, tool, "MazGetCurrentTool.%u", head);
}

short MazGetPartsCount(unsigned short hndl, unsigned short head, void *num)
{
    return get(hndl, num, "MazGetPartsCount.%u", head);
}

short MazGetRunningSts(unsigned short hndl, unsigned short head, void *num)
{
    return get(hndl, num, "MazGetRunningSts.%u", head);
}

short MazGetProTime(unsigned short hndl, unsigned short head, void *data)
{
    return get(hndl, data, "MazGetProTime.%u", head);
}

short MazGetModal(unsigned short hndl, unsigned short head, void *modal)
{
    return get(hndl, modal, "MazGetModal.%u", head);
}

short MazGetCurToolOffsetNum(unsigned short hndl, unsigned short head, void *data)
{
    return get(hndl, data, "MazGetCurToolOffsetNum.%u", head);
}

short MazReceiveProgram(unsigned short hndl, const char *wno, const char *dir, short overwrite)
{
    return act(hndl);
}

short MazReceiveProgram2(unsigned short hndl, const char *wno, const char *dir, short overwrite, short area)
{
    return act(hndl);
}

short MazSendProgram(unsigned short hndl, const char *wno, const char *dir, short overwrite)
{
    return act(hndl);
}

short MazSendProgram2(unsigned short hndl, const char *wno, const char *dir, short overwrite, short area)
{
    return act(hndl);
}

short MazSearchProgram(unsigned short hndl, const char *wno, void *result)
{
    return get(hndl, result, "MazSearchProgram.%s", wno);
}

short MazSearchProgram2(unsigned short hndl, const char *wno, short area, void *result)
{
    return get(hndl, result, "MazSearchProgram2.%s.%d", wno, area);
}

short MazDeleteProgram(unsigned short hndl, const char *wno)
{
    return act(hndl);
}

short MazDeleteProgram2(unsigned short hndl, const char *wno, short area)
{
    return act(hndl);
}

short MazDeleteAllProgram(unsigned short hndl, short area)
{
    return act(hndl);
}

short MazGetProgramDirInfo(unsigned short hndl, void *dirInfo)
{
    return get(hndl, dirInfo, "MazGetProgramDirInfo");
}

short MazGetProgramFileList(unsigned short hndl, unsigned int proNum, void *proFile)
{
    return get(hndl, proFile, "MazGetProgramFileList.%u", proNum);
}

short MazSetProgramName(unsigned short hndl, const char *wno, short area, const char *name)
{
    return act(hndl);
}

short MazGetProgramDirInfo2(unsigned short hndl, short area, void *dirInfo)
{
    return get(hndl, dirInfo, "MazGetProgramDirInfo2.%d", area);
}

short MazGetProgramFileList2(unsigned short hndl, unsigned int proNum, short area, void *proFile)
{
    return get(hndl, proFile, "MazGetProgramFileList2.%u.%d", proNum, area);
}

short MazGetMagazineToolNum(unsigned short hndl, unsigned short head, void *num)
{
    return get(hndl, num, "MazGetMagazineToolNum.%u", head);
}

short MazGetToolLife(unsigned short hndl, unsigned short head, short tno, void *data)
{
    return get(hndl, data, "MazGetToolLife.%u.%d", head, tno);
}

short MazGetToolDataComp(unsigned short hndl, unsigned short head, short tno, void *data)
{
    return get(hndl, data, "MazGetToolDataComp.%u.%d", head, tno);
}

short MazGetToolOffsetComp(unsigned short hndl, unsigned short head, short compno, void *data)
{
    return get(hndl, data, "MazGetToolOffsetComp.%u.%d", head, compno);
}

short MazSetToolOffsetComp(unsigned short hndl, unsigned short head, short compno, void *data)
{
    return act(hndl);
}

short MazGetRangedToolOffsetComp(unsigned short hndl, unsigned short head, short compno, short num, void *data)
{
    return get(hndl, data, "MazGetRangedToolOffsetComp.%u.%d.%d", head, compno, num);
}

short MazSetRangedToolOffsetComp(unsigned short hndl, unsigned short head, short compno, short num, void *data)
{
    return act(hndl);
}

short MazDeleteAllToolOffset(unsigned short hndl)
{
    return act(hndl);
}

short MazGetToolOffsetInfo(unsigned short hndl, void *info)
{
    return get(hndl, info, "MazGetToolOffsetInfo");
}

short MazGetToolDataNum(unsigned short hndl, unsigned short head, void *num)
{
    return get(hndl, num, "MazGetToolDataNum.%u", head);
}

short MazDeleteToolData(unsigned short hndl, unsigned short head, unsigned short tno)
{
    return act(hndl);
}

short MazGetAllToolData(unsigned short hndl, unsigned short head, int num, void *data)
{
    return get(hndl, data, "MazGetAllToolData.%u.%d", head, num);
}

short MazGetToolData(unsigned short hndl, unsigned short head, unsigned short tno, void *data)
{
    return get(hndl, data, "MazGetToolData.%u.%u", head, tno);
}

short MazSetToolData(unsigned short hndl, unsigned short head, unsigned short tno, void *data, void *error)
{
    return act(hndl);
}

short MazGetToolFileInfo(unsigned short hndl, void *info)
{
    return get(hndl, info, "MazGetToolFileInfo");
}

short MazGetRangedToolFile(unsigned short hndl, unsigned short tname, void *num, void *info)
{
    return get(hndl, info, "MazGetRangedToolFile.%u", tname);
}

short MazSetRangedToolFile(unsigned short hndl, unsigned short tname, void *num, void *file)
{
    return act(hndl);
}

short MazDeleteAllToolFile(unsigned short hndl)
{
    return act(hndl);
}

short MazGetAlarm(unsigned short hndl, void *alarm)
{
    return get(hndl, alarm, "MazGetAlarm");
}

short MazGetAlarmHis(unsigned short hndl, void *alarmhis)
{
    return get(hndl, alarmhis, "MazGetAlarmHis");
}

short MazGetMainteCheck(unsigned short hndl, void *alldata)
{
    return get(hndl, alldata, "MazGetMainteCheck");
}

short MazGetRangedRReg(unsigned short hndl, int IRegTop, int IRange, void *pData)
{
    return get(hndl, pData, "MazGetRangedRReg.%d.%d", IRegTop, IRange);
}

short MazGetRangedRRegister(unsigned short hndl, int IRegTop, int IRange, void *pData)
{
    return get(hndl, pData, "MazGetRangedRRegister.%d.%d", IRegTop, IRange);
}

short MazSetRangedRRegisterEx(unsigned short hndl, int IRegTopNo, int IRange, void *pData)
{
    return set(hndl, pData, sizeof(short) * IRange, "MazGetRangedRRegister.%d.%d", IRegTopNo, IRange);
}

short MazGetRangedZRRegister(unsigned short hndl, int IRegTop, int IRange, void *pData)
{
    return get(hndl, pData, "MazGetRangedZRRegister.%d.%d", IRegTop, IRange);
}

short MazGetRangedDRegister(unsigned short hndl, int top, int range, void *data)
{
    return get(hndl, data, "MazGetRangedDRegister.%d.%d", top, range);
}

short MazGetPLCDevSignal(unsigned short hndl, short sDevID, short value, void *data)
{
    return get(hndl, data, "MazGetPLCDevSignal.%d.%d", sDevID, value);
}

short MazGetRangedPLCDevSignal(unsigned short hndl, short sDevID, int start, int num, void *value)
{
    return get(hndl, value, "MazGetRangedPLCDevSignal.%d.%d.%d", sDevID, start, num);
}

short MazGetNcPowerOnTime(unsigned short hndl, void *time)
{
    return get(hndl, time, "MazGetNcPowerOnTime");
}

short MazGetRunningTime(unsigned short hndl, unsigned short head, void *time)
{
    return get(hndl, time, "MazGetRunningTime.%u", head);
}

short MazGetPreparationTime(unsigned short hndl, unsigned short head, void *time)
{
    return get(hndl, time, "MazGetPreparationTime.%u", head);
}

short MazGetAccumulatedTime(unsigned short hndl, unsigned short head, void *time)
{
    return get(hndl, time, "MazGetAccumulatedTime.%u", head);
}

short MazGetClientVer(unsigned short hndl, void *ver)
{
    return get(hndl, ver, "MazGetClientVer");
}

short MazGetServerVer(unsigned short hndl, void *ver)
{
    return get(hndl, ver, "MazGetServerVer");
}

short MazGetNCVersionInfo(unsigned short hndl, void *ver)
{
    return get(hndl, ver, "MazGetNCVersionInfo");
}

short MazGetAxisInfo(unsigned short hndl, void *alldata)
{
    return get(hndl, alldata, "MazGetAxisInfo");
}

short MazGetSpindleInfo(unsigned short hndl, void *alldata)
{
    return get(hndl, alldata, "MazGetSpindleInfo");
}

short MazGetProgramInfo(unsigned short hndl, void *alldata)
{
    return get(hndl, alldata, "MazGetProgramInfo");
}

short MazGetRunningInfo(unsigned short hndl, void *alldata)
{
    return get(hndl, alldata, "MazGetRunningInfo");
}

short MazGetAddWorkCoordSysNum(unsigned short hndl, void *num)
{
    return get(hndl, num, "MazGetAddWorkCoordSysNum");
}

short MazGetCurWorkCoordSys(unsigned short hndl, unsigned short head, void *wofsinfo)
{
    return get(hndl, wofsinfo, "MazGetCurWorkCoordSys.%u", head);
}

short MazGetWorkCoordSys(unsigned short hndl, signed char wofsType, short wofsNum, void *wofsData)
{
    return get(hndl, wofsData, "MazGetWorkCoordSys.%d.%d", wofsType, wofsNum);
}

short MazSetWorkCoordSys(unsigned short hndl, signed char wofsType, short wofsNum, void *wofsData)
{
    return act(hndl);
}

short MazGetRangedWorkCoordSys(unsigned short hndl, signed char wofsType, short wofsNum, short getNum, void *wofsData)
{
    return get(hndl, wofsData, "MazGetRangedWorkCoordSys.%d.%d.%d", wofsType, wofsNum, getNum);
}

short MazSetRangedWorkCoordSys(unsigned short hndl, signed char wofsType, short wofsNum, short setNum, void *wofsData)
{
    return act(hndl);
}

short MazGetRotAxisComp(unsigned short hndl, void *alldata)
{
    return get(hndl, alldata, "MazGetRotAxisComp");
}

short MazGetRangedAddWPC(unsigned short hndl, unsigned short wpcno, unsigned short num, void *adddata)
{
    return get(hndl, adddata, "MazGetRangedAddWPC.%u.%u", wpcno, num);
}

short MazSetRangedAddWPC(unsigned short hndl, unsigned short wpcno, unsigned short num, void *adddata)
{
    return act(hndl);
}

short MazGetRangedWPEC(unsigned short hndl, unsigned short wpecno, unsigned short num, void *compdata)
{
    return get(hndl, compdata, "MazGetRangedWPEC.%u.%u", wpecno, num);
}

short MazSetRangedWPEC(unsigned short hndl, unsigned short wpecno, unsigned short num, void *compdata)
{
    return act(hndl);
}

short MazGetCmnVarInfo(unsigned short hndl, void *type)
{
    return get(hndl, type, "MazGetCmnVarInfo");
}

short MazGetRangedCmnVar(unsigned short hndl, unsigned short head, short cmnVarTop, short cmnVarEnd, void *mcrData)
{
    return get(hndl, mcrData, "MazGetRangedCmnVar.%u.%d.%d", head, cmnVarTop, cmnVarEnd);
}

short MazSetRangedCmnVar(unsigned short hndl, unsigned short head, short cmnVarTop, short cmnVarEnd, void *mcrData)
{
    return set(hndl, mcrData, sizeof(double) * (cmnVarEnd - cmnVarTop + 1), "MazGetRangedCmnVar.%u.%d.%d", head, cmnVarTop, cmnVarEnd);
}

short MazGetRangedJawData(unsigned short hndl, unsigned short jawno, unsigned short num, void *jawdata)
{
    return get(hndl, jawdata, "MazGetRangedJawData.%u.%u", jawno, num);
}

short MazSetRangedJawData(unsigned short hndl, unsigned short jawno, unsigned short num, void *jawdata)
{
    return act(hndl);
}

short MazGetRangedParam(unsigned short hndl, short id, short type, short address, short num, void *param)
{
    return get(hndl, param, "MazGetRangedParam.%d.%d.%d.%d", id, type, address, num);
}

short MazGetAllCutCondition(unsigned short hndl, void *data)
{
    return get(hndl, data, "MazGetAllCutCondition");
}

short MazSetAllCutCondition(unsigned short hndl, void *data)
{
    return act(hndl);
}

short MazGetRangedSpAttachPara(unsigned short hndl, unsigned short attachno, unsigned short num, void *param)
{
    return get(hndl, param, "MazGetRangedSpAttachPara.%u.%u", attachno, num);
}

short MazSetRangedSpAttachPara(unsigned short hndl, unsigned short attachno, unsigned short num, void *param)
{
    return act(hndl);
}

short MazGetMachineType(unsigned short hndl, void *type)
{
    return get(hndl, type, "MazGetMachineType");
}

short MazGetMachineSerialNum(unsigned short hndl, void *num)
{
    return get(hndl, num, "MazGetMachineSerialNum");
}

short MazGetSkipSts(unsigned short hndl, void *sts)
{
    return get(hndl, sts, "MazGetSkipSts");
}

short MazReceivePCFile(unsigned short hndl, const char *target, const char *dir, short overwrite)
{
    return act(hndl);
}
