// Stand-in for FANUC's FOCAS library class Focas1 (Fwlib32), which is not available here.
// It simulates one controller whose values come from the run's input: a text file of "key=value" lines,
// named by the environment variable FOCAS1_INPUT (default: Focas1.txt in the working directory), read again
// on each cnc_allclibhndl3 (PMC and macro writes stay over it, as in a controller's memory). A key is the
// function name without its prefix, then the struct's field path (e.g. "sysinfo.cnc_type=30",
// "rdmacro.500.mcr_val=1234", "statinfo.run=3"); arrays are comma separated, and a program to upload is
// "upload.<name>=<text>" (upstart3 names it O<number>); in texts \n ends a line.
// A missing file answers EW_SOCKET like an unreachable controller; missing keys read as zero or empty.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

/// <summary>
/// Simulates the FOCAS calls by reflection. Fill walks the public fields of the caller's block,
/// descends into class-typed fields, and converts the text under each dotted key into the field.
/// Store turns a block back into text, both in the live values and in the written set that the next
/// cnc_allclibhndl3 lays over the reloaded file. The values, the upload in progress and the
/// selected path are static, so every handle shares them.
/// </summary>
public class Focas1
{
    public enum focas_ret : short
    {
        EW_UNKNOWN = -18, EW_PROTOCOL = -17, EW_SOCKET = -16, EW_NODLL = -15, EW_BUS = -11, EW_SYSTEM2 = -10, EW_HSSB = -9, EW_HANDLE = -8,
        EW_VERSION = -7, EW_UNEXP = -6, EW_SYSTEM = -5, EW_PARITY = -4, EW_MMCSYS = -3, EW_RESET = -2, EW_BUSY = -1, EW_OK = 0,
        EW_FUNC = 1, EW_LENGTH = 2, EW_NUMBER = 3, EW_ATTRIB = 4, EW_DATA = 5, EW_NOOPT = 6, EW_PROT = 7, EW_OVRFLOW = 8, EW_PARAM = 9,
        EW_BUFFER = 10, EW_PATH = 11, EW_MODE = 12, EW_REJECT = 13, EW_DTSRVR = 14, EW_ALARM = 15, EW_STOP = 16, EW_PASSWD = 17,
        DNC_CANCEL = -32768, DNC_OPENERR = -514, DNC_NOFILE = -516, DNC_READERR = -517
    }
    public const short EW_PROTOCOL = (short)focas_ret.EW_PROTOCOL;
    public const short EW_SOCKET = (short)focas_ret.EW_SOCKET;
    public const short EW_OK = (short)focas_ret.EW_OK;
    public const short EW_FUNC = (short)focas_ret.EW_FUNC;
    public const short EW_LENGTH = (short)focas_ret.EW_LENGTH;
    public const short EW_NUMBER = (short)focas_ret.EW_NUMBER;
    public const short EW_ATTRIB = (short)focas_ret.EW_ATTRIB;
    public const short EW_NOOPT = (short)focas_ret.EW_NOOPT;
    public const short EW_MODE = (short)focas_ret.EW_MODE;
    public const short EW_REJECT = (short)focas_ret.EW_REJECT;
    public const short EW_PASSWD = (short)focas_ret.EW_PASSWD;

    private static Dictionary<string, string> s_values;
    private static readonly Dictionary<string, string> s_written = new Dictionary<string, string>();
    private static ushort s_hLastHandle;
    private static readonly HashSet<ushort> s_handles = new HashSet<ushort>();
    private static short s_shPath = 1;

    public static short cnc_allclibhndl3(string ip, ushort port, int timeout, out ushort FlibHndl)
    {
        FlibHndl = 0;
        string sFile = Environment.GetEnvironmentVariable("FOCAS1_INPUT") ?? "Focas1.txt";
        if (!File.Exists(sFile))
            return EW_SOCKET;
        s_values = File.ReadAllLines(sFile).Where(l => l.Contains("=")).Select(l => l.Split(new[] { '=' }, 2))
            .GroupBy(a => a[0].Trim()).ToDictionary(g => g.Key, g => g.Last()[1].Trim());
        foreach (var written in s_written)
            s_values[written.Key] = written.Value;
        FlibHndl = ++s_hLastHandle;
        s_handles.Add(FlibHndl);
        return EW_OK;
    }

    public static short cnc_freelibhndl(ushort FlibHndl)
    {
        return s_handles.Remove(FlibHndl) ? EW_OK : (short)focas_ret.EW_HANDLE;
    }

    private static string Value(string p_sKey)
    {
        string sValue;
        return s_values != null && s_values.TryGetValue(p_sKey, out sValue) ? sValue : null;
    }

    private static object Convert(string p_sValue, Type p_type, object p_oCurrent = null)
    {
        if (p_type == typeof(string))
            return p_sValue ?? "";
        if (p_type == typeof(char))
            return string.IsNullOrEmpty(p_sValue) ? '\0' : p_sValue[0];
        if (p_type == typeof(char[]))
            return (p_sValue ?? "").ToCharArray();
        if (p_type.IsArray && p_oCurrent != null)
        {
            Array values = (Array)Convert(p_sValue, p_type, null);
            Array.Copy(values, (Array)p_oCurrent, Math.Min(values.Length, ((Array)p_oCurrent).Length));
            return p_oCurrent;
        }
        if (p_type.IsArray)
            return ToArray((p_sValue ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => Convert(s.Trim(), p_type.GetElementType())).ToArray(), p_type.GetElementType());
        return System.Convert.ChangeType(string.IsNullOrEmpty(p_sValue) ? "0" : p_sValue, p_type, System.Globalization.CultureInfo.InvariantCulture);
    }

    private static Array ToArray(object[] p_values, Type p_elementType)
    {
        Array result = Array.CreateInstance(p_elementType, p_values.Length);
        Array.Copy(p_values, result, p_values.Length);
        return result;
    }

    // Fills every public field of the caller's block from the keys below p_sKey; nested blocks are filled in turn.
    private static short Fill(ushort p_hHandle, object p_oBlock, string p_sKey)
    {
        if (Check(p_hHandle) != EW_OK)
            return (short)focas_ret.EW_HANDLE;
        foreach (var field in p_oBlock.GetType().GetFields())
        {
            string sKey = p_sKey + "." + field.Name;
            if (field.FieldType.IsClass && field.FieldType != typeof(string) && !field.FieldType.IsArray)
            {
                object oNested = field.GetValue(p_oBlock) ?? Activator.CreateInstance(field.FieldType);
                Fill(p_hHandle, oNested, sKey);
                field.SetValue(p_oBlock, oNested);
            }
            else
                field.SetValue(p_oBlock, Convert(Value(sKey), field.FieldType, field.GetValue(p_oBlock)));
        }
        return EW_OK;
    }

    // Copies the input's text for p_sKey into the caller's buffer.
    private static short Text(ushort p_hHandle, string p_sKey, char[] p_buffer, ref int p_nLength)
    {
        if (Check(p_hHandle) != EW_OK)
            return (short)focas_ret.EW_HANDLE;
        string sText = (Value(p_sKey) ?? "").Replace("\\n", "\n");
        p_nLength = Math.Min(sText.Length, Math.Min(p_buffer.Length, p_nLength));
        sText.CopyTo(0, p_buffer, 0, p_nLength);
        return EW_OK;
    }

    private static short Check(ushort p_hHandle)
    {
        return s_handles.Contains(p_hHandle) ? EW_OK : (short)focas_ret.EW_HANDLE;
    }

    private static short Number<T>(ushort p_hHandle, string p_sKey, out T p_value)
    {
        p_value = (T)Convert(Value(p_sKey), typeof(T));
        return Check(p_hHandle);
    }

    // Writes the caller's block back under p_sKey, so that later reads see it.
    private static short Store(ushort p_hHandle, object p_oBlock, string p_sKey)
    {
        if (Check(p_hHandle) != EW_OK)
            return (short)focas_ret.EW_HANDLE;
        foreach (var field in p_oBlock.GetType().GetFields())
        {
            object oValue = field.GetValue(p_oBlock);
            s_values[p_sKey + "." + field.Name] = s_written[p_sKey + "." + field.Name] = oValue is char[] ? new string((char[])oValue) : oValue is Array ? string.Join(",", ((Array)oValue).Cast<object>()) : System.Convert.ToString(oValue, System.Globalization.CultureInfo.InvariantCulture);
        }
        return EW_OK;
    }

    private static string s_sUpload;
    private static int s_nUploaded;

    private static short UploadStart(ushort p_hHandle, string p_sProgram)
    {
        s_sUpload = Value("upload." + p_sProgram)?.Replace("\\n", "\n");
        s_nUploaded = 0;
        return Check(p_hHandle) != EW_OK ? Check(p_hHandle) : s_sUpload == null ? EW_DATA : EW_OK;
    }

    private const short EW_DATA = (short)focas_ret.EW_DATA;

    /// <summary>
    /// Upload checks no handle, unlike the library, which answers EW_HANDLE for an unknown handle.
    /// </summary>
    private static short Upload(ushort p_hHandle, ref int p_nLength, char[] p_buffer)
    {
        if (s_sUpload == null)
            return (short)focas_ret.EW_FUNC;
        p_nLength = Math.Min(Math.Min(p_nLength, p_buffer.Length), s_sUpload.Length - s_nUploaded);
        s_sUpload.CopyTo(s_nUploaded, p_buffer, 0, p_nLength);
        s_nUploaded += p_nLength;
        return EW_OK;
    }

    public static short cnc_upstart3(ushort FlibHndl, short type, int startno, int endno) { return UploadStart(FlibHndl, "O" + startno); }
    public static short cnc_upstart4(ushort FlibHndl, short type, string prgname) { return UploadStart(FlibHndl, prgname); }
    public static short cnc_upload3(ushort FlibHndl, ref int length, char[] data) { return Upload(FlibHndl, ref length, data); }
    public static short cnc_upload4(ushort FlibHndl, ref int length, char[] data) { return Upload(FlibHndl, ref length, data); }
    /// <summary>
    /// cnc_upend3 and cnc_upend4 check no handle either, and they end whatever upload is in
    /// progress, because this stub keeps a single upload for all handles.
    /// </summary>
    public static short cnc_upend3(ushort FlibHndl) { s_sUpload = null; return EW_OK; }
    public static short cnc_upend4(ushort FlibHndl) { s_sUpload = null; return EW_OK; }

    public static short cnc_sysinfo(ushort FlibHndl, ODBSYS a) { return Fill(FlibHndl, a, "sysinfo"); }
    public static short cnc_statinfo(ushort FlibHndl, ODBST a) { return Fill(FlibHndl, a, "statinfo"); }
    public static short cnc_alarm(ushort FlibHndl, ODBALM a) { return Fill(FlibHndl, a, "alarm"); }
    public static short cnc_alarm2(ushort FlibHndl, out int a) { return Number(FlibHndl, "alarm2", out a); }
    public static short cnc_rdalminfo(ushort FlibHndl, short type, short alm_type, short length, ALMINFO_2 a) { return Fill(FlibHndl, a, "rdalminfo." + alm_type); }
    public static short cnc_rdalmmsg(ushort FlibHndl, short type, ref short num, ODBALMMSG a) { Number(FlibHndl, "rdalmmsg." + type + ".num", out num); return Fill(FlibHndl, a, "rdalmmsg." + type); }
    public static short cnc_rdalmmsg2(ushort FlibHndl, short type, ref short num, ODBALMMSG2 a) { Number(FlibHndl, "rdalmmsg2." + type + ".num", out num); return Fill(FlibHndl, a, "rdalmmsg2." + type); }
    public static short cnc_exeprgname(ushort FlibHndl, ODBEXEPRG a) { return Fill(FlibHndl, a, "exeprgname"); }
    public static short cnc_exeprgname2(ushort FlibHndl, char[] path_name) { int nLength = path_name.Length; return Text(FlibHndl, "exeprgname2", path_name, ref nLength); }
    public static short cnc_pdf_rdmain(ushort FlibHndl, char[] file_path) { int nLength = file_path.Length; return Text(FlibHndl, "pdf_rdmain", file_path, ref nLength); }
    public static short cnc_getpath(ushort FlibHndl, out short path_no, out short maxpath_no)
    {
        path_no = s_shPath;
        return Number(FlibHndl, "getpath.maxpath_no", out maxpath_no);
    }
    /// <summary>
    /// The path set here is shared by every handle and only comes back from cnc_getpath. No read in
    /// this stub depends on it, whereas the library answers with the data of the selected path.
    /// </summary>
    public static short cnc_setpath(ushort FlibHndl, short path_no) { s_shPath = path_no; return Check(FlibHndl); }
    public static short cnc_getfigure(ushort FlibHndl, short data_type, out short valid_fig, short[] dec_fig_in, short[] dec_fig_out)
    {
        short[] figures = (short[])Convert(Value("getfigure." + data_type), typeof(short[]));
        valid_fig = (short)Math.Min(figures.Length, dec_fig_in.Length);
        Array.Copy(figures, dec_fig_in, valid_fig);
        Array.Copy(figures, dec_fig_out, Math.Min(valid_fig, dec_fig_out.Length));
        return Check(FlibHndl);
    }
    public static short cnc_modal(ushort FlibHndl, short type, short block, ODBMDL_3 a) { return Fill(FlibHndl, a, "modal." + type); }
    public static short cnc_rdactpt(ushort FlibHndl, out int prog_no, out int blk_no) { Number(FlibHndl, "rdactpt.blk_no", out blk_no); return Number(FlibHndl, "rdactpt.prog_no", out prog_no); }
    /// <summary>
    /// type and num are ignored: the block comes only from the keys under cls, while the library
    /// returns the data types listed in type for num axes.
    /// </summary>
    public static short cnc_rdaxisdata(ushort FlibHndl, short cls, short[] type, short num, ref short len, ODBAXDT a) { Number(FlibHndl, "rdaxisdata." + cls + ".len", out len); return Fill(FlibHndl, a, "rdaxisdata." + cls); }
    public static short cnc_rdaxisname(ushort FlibHndl, ref short data_num, ODBAXISNAME a) { Number(FlibHndl, "rdaxisname.data_num", out data_num); return Fill(FlibHndl, a, "rdaxisname"); }
    public static short cnc_rdcommand(ushort FlibHndl, short type, short block, ref short num_cmd, ODBCMD a) { Number(FlibHndl, "rdcommand." + type + ".num_cmd", out num_cmd); return Fill(FlibHndl, a, "rdcommand." + type); }
    public static short cnc_rdctrldi(ushort FlibHndl, ODBSPDI a) { return Fill(FlibHndl, a, "rdctrldi"); }
    public static short cnc_rddynamic2(ushort FlibHndl, short axis, short length, ODBDY2_1 a) { return Fill(FlibHndl, a, "rddynamic2." + axis); }
    public static short cnc_rdexecprog(ushort FlibHndl, ref ushort length, out short blknum, char[] data)
    {
        int nLength = length;
        Number(FlibHndl, "rdexecprog.blknum", out blknum);
        short ret = Text(FlibHndl, "rdexecprog", data, ref nLength);
        length = (ushort)nLength;
        return ret;
    }
    public static short cnc_rdmacro(ushort FlibHndl, short number, short length, ODBM a) { return Fill(FlibHndl, a, "rdmacro." + number); }
    public static short cnc_wrmacro(ushort FlibHndl, short number, short length, int mcr_val, short dec_val)
    {
        return Store(FlibHndl, new ODBM() { datano = number, mcr_val = mcr_val, dec_val = dec_val }, "rdmacro." + number);
    }
    public static short cnc_rdnspdl(ushort FlibHndl, out short a) { return Number(FlibHndl, "rdnspdl", out a); }
    public static short cnc_rdopnlsgnl(ushort FlibHndl, short slct, IODBSGNL a) { return Fill(FlibHndl, a, "rdopnlsgnl"); }
    /// <summary>
    /// axis and length are ignored: every field is filled from the keys under the parameter number,
    /// so a per-axis parameter shows the same values whichever axis is asked for, unlike the
    /// library.
    /// </summary>
    public static short cnc_rdparam(ushort FlibHndl, short number, short axis, short length, object a) { return Fill(FlibHndl, a, "rdparam." + number); }
    public static short cnc_rdpdf_drive(ushort FlibHndl, ODBPDFDRV a) { return Fill(FlibHndl, a, "rdpdf_drive"); }
    public static short cnc_rdpmacro(ushort FlibHndl, int number, ODBPM a) { return Fill(FlibHndl, a, "rdpmacro." + number); }
    public static short cnc_rdpmacror2(ushort FlibHndl, uint s_no, ref uint num, short type, double[] data)
    {
        num = (uint)Math.Min(num, data.Length);
        for (uint i = 0; i < num; i++)
            data[i] = (double)Convert(Value("rdpmacror2." + type + "." + (s_no + i)), typeof(double));
        return Check(FlibHndl);
    }
    public static short cnc_rdposition(ushort FlibHndl, short type, ref short data_num, ODBPOS a) { Number(FlibHndl, "rdposition.data_num", out data_num); return Fill(FlibHndl, a, "rdposition"); }
    public static short cnc_rdprgnum(ushort FlibHndl, ODBPRO a) { return Fill(FlibHndl, a, "rdprgnum"); }
    public static short cnc_rdspeed(ushort FlibHndl, short type, ODBSPEED a) { return Fill(FlibHndl, a, "rdspeed"); }
    public static short cnc_rdspload(ushort FlibHndl, short sp_no, ODBSPN a) { return Fill(FlibHndl, a, "rdspload." + sp_no); }
    public static short cnc_rdspmeter(ushort FlibHndl, short type, ref short data_num, ODBSPLOAD a) { Number(FlibHndl, "rdspmeter.data_num", out data_num); return Fill(FlibHndl, a, "rdspmeter"); }
    public static short cnc_rdtofs(ushort FlibHndl, short number, short type, short length, ODBTOFS a) { return Fill(FlibHndl, a, "rdtofs." + number + "." + type); }
    public static short cnc_rdtofsinfo2(ushort FlibHndl, ODBTLINF2 a) { return Fill(FlibHndl, a, "rdtofsinfo2"); }
    public static short cnc_rdzofs(ushort FlibHndl, short number, short axis, short length, IODBZOFS a) { return Fill(FlibHndl, a, "rdzofs." + number); }
    public static short cnc_rdzofsinfo(ushort FlibHndl, out short a) { return Number(FlibHndl, "rdzofsinfo", out a); }
    public static short cnc_acts(ushort FlibHndl, ODBACT a) { return Fill(FlibHndl, a, "acts"); }
    public static short cnc_acts2(ushort FlibHndl, short sp_no, ODBACT2 a) { return Fill(FlibHndl, a, "acts2." + sp_no); }
    public static short pmc_rdpmcrng(ushort FlibHndl, short adr_type, short data_type, ushort s_number, ushort e_number, ushort length, object buf)
    {
        // Values are keyed by address type and start number only, so data_type, e_number and
        // length don't limit what is filled. The block's array is filled up to its own size, where
        // the library returns just the range from s_number to e_number.
        short ret = Fill(FlibHndl, buf, "rdpmcrng." + adr_type + "." + s_number);
        // The block's head answers the range asked for, as the library's does.
        var head = new Dictionary<string, short> { { "type_a", adr_type }, { "type_d", data_type }, { "datano_s", (short)s_number }, { "datano_e", (short)e_number } };
        foreach (var field in head)
            buf.GetType().GetField(field.Key).SetValue(buf, field.Value);
        return ret;
    }
    public static short pmc_wrpmcrng(ushort FlibHndl, ushort length, object buf)
    {
        return Store(FlibHndl, buf, "rdpmcrng." + buf.GetType().GetField("type_a").GetValue(buf) + "." + buf.GetType().GetField("datano_s").GetValue(buf));
    }
    public static short pmc_rdpmctitle(ushort FlibHndl, ODBPMCTITLE a) { return Fill(FlibHndl, a, "rdpmctitle"); }

    // The blocks the DX code reads, with the fields it uses; arrays have the library's sizes.
    public class ODBSYS { public short addinfo; public short max_axis; public char[] cnc_type = new char[2]; public char[] mt_type = new char[2]; public char[] series = new char[4]; public char[] version = new char[4]; public char[] axes = new char[2]; }
    public class ODBST { public short tmmode; public short aut; public short run; public short motion; public short mstb; public short emergency; public short alarm; public short edit; }
    public class ODBALM { public short data; }
    public class ALMINFO2_data { public int alm_no; public short msg_len; public string alm_msg; }
    public class ALMINFO_2 { public ALMINFO2_data msg1, msg2, msg3, msg4, msg5; }
    public class ODBALMMSG_data { public int alm_no; public short type; public short msg_len; public string alm_msg; }
    public class ODBALMMSG { public ODBALMMSG_data msg1; }
    public class ODBALMMSG2_data { public int alm_no; public short type; public short msg_len; public string alm_msg; }
    public class ODBALMMSG2 { public ODBALMMSG2_data msg1, msg2, msg3, msg4, msg5, msg6, msg7, msg8, msg9, msg10; }
    public class ODBEXEPRG { public char[] name = new char[36]; public int o_num; }
    public class MODAL_AUX_data { public int aux_data; }
    public class ODBMDL_3 { public MODAL_AUX_data aux; }
    public class ODBAXDT_data { public string name; public int data; public short dec; public short unit; }
    public class ODBAXDT { public ODBAXDT_data data1, data2, data3, data4, data5, data6, data7, data8, data9, data10, data11, data12, data13, data14, data15, data16, data17, data18, data19, data20; }
    public class ODBAXISNAME_data { public char name; public char suff; }
    public class ODBAXISNAME { public ODBAXISNAME_data data1, data2, data3, data4, data5, data6, data7, data8; }
    public class ODBCMD_data { public int cmd_val; public int dec_val; }
    public class ODBCMD { public ODBCMD_data cmd0, cmd1, cmd2, cmd3, cmd4, cmd5, cmd6, cmd7, cmd8, cmd9, cmd10, cmd11, cmd12, cmd13, cmd14, cmd15, cmd16, cmd17, cmd18, cmd19, cmd20, cmd21, cmd22, cmd23, cmd24, cmd25, cmd26, cmd27, cmd28, cmd29; }
    public class ODBSPDI_data { public byte sgnl1; }
    public class ODBSPDI { public ODBSPDI_data di1, di2, di3, di4, di5, di6, di7, di8; }
    public class POS { public int[] absolute = new int[8]; }
    public class ODBDY2_1 { public short axis; public int alarm; public int prgnum; public int prgmnum; public int seqnum; public int actf; public int acts; public POS pos; }
    public class ODBM { public short datano; public int mcr_val; public short dec_val; }
    public class IODBSGNL { public short datano; public short type; public short mode; public short hndl_ax; public short hndl_mv; public short rpd_ovrd; public short jog_ovrd; public short feed_ovrd; public short spdl_ovrd; public short blck_del; public short sngl_blck; public short machn_lock; public short dry_run; public short mem_prtct; public short feed_hold; }
    public class IODBPSD_1 { public short datano; public short type; public byte cdata; public short idata; public int ldata; }
    public class IODBPSD_3_data { public byte[] cdatas = new byte[32]; public short[] idatas = new short[32]; public int[] ldatas = new int[32]; }
    public class IODBPSD_3 { public short datano; public short type; public IODBPSD_3_data datas; }
    public class REALPRM { public int prm_val; public int dec_val; }
    public class IODBPSD_4_data { public REALPRM rdata1, rdata2, rdata3, rdata4, rdata5, rdata6, rdata7, rdata8; }
    public class IODBPSD_4 { public short datano; public short type; public IODBPSD_4_data rdatas; }
    public class ODBPDFDRV { public short max_num; public string drive1, drive2, drive3, drive4, drive5, drive6, drive7, drive8, drive9, drive10, drive11, drive12, drive13, drive14, drive15, drive16; }
    public class ODBPM { public int mcr_val; public short dec_val; }
    public class POSELM { public int data; public short dec; public short unit; public short disp; public char name; public char suff; }
    public class POSELMALL { public POSELM abs, mach, rel, dist; }
    public class ODBPOS { public POSELMALL p1, p2, p3, p4, p5, p6, p7, p8; }
    public class ODBPRO { public short data; public short mdata; }
    public class SPEEDELM { public int data; public short dec; public short unit; }
    public class ODBSPEED { public SPEEDELM actf, acts; }
    public class ODBSPN { public short datano; public short type; public short[] data = new short[4]; }
    public class LOADELM { public int data; public short dec; public short unit; }
    public class SPLOADELM { public LOADELM spload, spspeed; }
    public class ODBSPLOAD { public SPLOADELM spload1, spload2, spload3, spload4; }
    public class ODBTOFS { public short datano; public short type; public int data; }
    public class ODBTLINF2 { public short ofs_type; public short use_no; public short ofs_enable; }
    public class IODBZOFS { public short datano; public short type; public int[] data = new int[8]; }
    public class ODBACT { public int data; }
    public class ODBACT2 { public short datano; public short type; public int[] data = new int[4]; }
    public class IODBPMC0 { public short type_a; public short type_d; public short datano_s; public short datano_e; public byte[] cdata = new byte[5]; }
    public class IODBPMC1 { public short type_a; public short type_d; public short datano_s; public short datano_e; public short[] idata = new short[5]; }
    public class IODBPMC2 { public short type_a; public short type_d; public short datano_s; public short datano_e; public int[] ldata = new int[5]; }
    public class ODBPMCTITLE { public string mtb; public string machine; public string type; }
}
