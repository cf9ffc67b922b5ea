/*
 * Declares the managed interop surface of the native library NTIFDLL.dll. It holds result-code and
 * mode enums, structs whose MarshalAs sizes and filler fields fix the marshaled byte layout, and
 * static extern entry points. A caller gets a handle from MazConnect or MazConnect_s and passes
 * it, with head, spindle or index numbers and ref or array buffers, to the getters and setters. It
 * then releases the handle with MazDisconnect. Several fixed array sizes repeat the constants
 * region: 16 axes, 20 tools, 24 alarms and 72 history entries. Tool records are 384 bytes, and
 * their final 136 bytes are decoded on demand through MAZ_TD_VARIOUS views.
 */
using System;
using System.Runtime.InteropServices;
using Elleza.IXRORIO.Core;

namespace Elleza.DX.Common.Mazak
{
	/// <summary>
	/// Holds no state of its own: every member is a nested type, a constant or a static extern, so
	/// the class acts as a namespace and never needs an instance. The externs set no
	/// CallingConvention or CharSet, so they use the platform defaults, and string parameters such
	/// as ipaddress, wno, dir and name are marshaled as ANSI. The handle written through
	/// MazConnect's ref parameter is the first argument of every other call. Results come back as
	/// short codes (int for MazConnect_s) that can be checked against MazError, where 0 is
	/// MAZERR_OK and the listed failures are negative.
	/// </summary>
	public class Ntif
	{
		#region enum
		/// <summary>
		/// ネットワーク通信診断エラー
		/// </summary>
		public enum MazError
		{
			/// <summary>
			///メッセージ無し
			/// </summary>
			MAZERR_OK = 0,
			/// <summary>
			///ソケットエラー
			/// </summary>
			MAZERR_SOCK = -10,
			/// <summary>
			///ハンドル番号異常
			/// </summary>
			MAZERR_HNDL = -20,
			/// <summary>
			///クライアント数オーバー
			/// </summary>
			MAZERR_CLIMAX = -21,
			/// <summary>
			///同時接続ができない
			/// </summary>
			MAZERR_SERVERMAX = -22,
			/// <summary>
			///通信処理中
			/// </summary>
			MAZERR_BUSY = -40,
			/// <summary>
			///動作中
			/// </summary>
			MAZERR_RUNNING = -50,
			/// <summary>
			///プログラム番号又はファイル番号オーバー
			/// </summary>
			MAZERR_OVER = -51,
			/// <summary>
			///ファイルなし
			/// </summary>
			MAZERR_NONE = -52,
			/// <summary>
			///ファイル形式異常
			/// </summary>
			MAZERR_TYPE = -53,
			/// <summary>
			///編集中
			/// </summary>
			MAZERR_EDIT = -54,
			/// <summary>
			///プログラムファイルのサイズ異常
			/// </summary>
			MAZERR_PROSIZE = -55,
			/// <summary>
			///登録プログラム数オーバー
			/// </summary>
			MAZERR_PRONUM = -56,
			/// <summary>
			///上位からの起動プログラムの検索中
			/// </summary>
			MAZERR_RESTARTSEACH = -57,
			/// <summary>
			///運転モード異常
			/// </summary>
			MAZERR_RUNMODE = -58,
			/// <summary>
			///プログラムの表示位置指定異常
			/// </summary>
			MAZERR_DISPLAY = -59,
			/// <summary>
			///引数異常
			/// </summary>
			MAZERR_ARG = -60,
			/// <summary>
			///設定値異常
			/// </summary>
			MAZERR_VALUE = -61,
			/// <summary>
			///オプション機能なし
			/// </summary>
			MAZERR_OPTION = -62,
			/// <summary>
			///干渉チェック中
			/// </summary>
			MAZERR_INTERFERING = -63,
			/// <summary>
			///刃具補正画面アクセス中
			/// </summary>
			MAZERR_SET_TDATA = -64,
			/// <summary>
			///ファイルサイズ超過
			/// </summary>
			MAZERR_FILE_SIZE = -66,
			/// <summary>
			///システムエラー
			/// </summary>
			MAZERR_SYS = -70,
			/// <summary>
			///ファンクションの実行がサポートされていない
			/// </summary>
			MAZERR_FUNC = -80,
			/// <summary>
			///実行に時間が掛かり過ぎた
			/// </summary>
			MAZERR_TIMEOUT = -90,
			/// <summary>
			///指定した軸番号が未定義
			/// </summary>
			MAZERR_AXIS = -100,
			/// <summary>
			///デフォルト管理者のパスワードの設定が未解除の場合は、正しい数値（クライアントアプリケーション、アプリケーション名、パスワード）を渡してもこのエラーになる
			/// </summary>
			MAZERR_CERTIFY_ERR = -120,
		}

		/// <summary>
		/// アラーム種類
		/// </summary>
		public enum MazAlarm
		{
			/// <summary>
			///ワーニング
			/// </summary>
			Warning = 0,
			/// <summary>
			///アラーム
			/// </summary>
			Aarm,
		}



		/// <summary>
		/// NCの運転モード
		/// </summary>
		public enum MazMode
		{
			/// <summary>
			///動作モード以外
			/// </summary>
			NoOperationMode = 0,
			/// <summary>
			///自動運転モード
			/// </summary>
			AutomaticOperationMode,
			/// <summary>
			///テープモード
			/// </summary>
			TapeOperationMode,
			/// <summary>
			///早送りモード
			/// </summary>
			RapidTraverseMode,
			/// <summary>
			///原点復帰モード
			/// </summary>
			HomeReturnMode,
			/// <summary>
			///切削送り・手動パルス送りモード
			/// </summary>
			CuttingFeedManualPuleMode,
			/// <summary>
			///ＭＤＩ運転モード
			/// </summary>
			MDIOperationMode,
		}

		/// <summary>
		/// 加工プログラムの形式
		/// </summary>
		public enum MazProg
		{
			/// <summary>
			///形式未定義
			/// </summary>
			NotSelected = 0,
			/// <summary>
			///EIA/ISO形式
			/// </summary>
			EIAISO,
			/// <summary>
			///MAZATROL形式
			/// </summary>
			MAZATROL,
		}


		#endregion

		#region struct
		/// <summary>軸情報</summary>
		public struct MAZ_AXISNAME
		{
			/// <summary>状態</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
			public byte[] status;
			/// <summary>軸名称</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
			public byte[] axisname;
		}

		/// <summary>ユーザ認証情報構造体</summary>
		public struct MAZ_CERTIFY
		{
			/// <summary>ベンダーコード</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
			public string vendorCode;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
			public string dummy;
			/// <summary>アプリケーション名</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
			public string appName;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
			public string dummy2;
			/// <summary>パスワード</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
			public string userPasswd;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 15)]
			public string dummy3;
		}

		/// <summary>現在の刃具補正番号構造体</summary>
		public struct MAZ_CURTOFFSETNUM
		{
			/// <summary>径補正番号</summary>
			[MarshalAs(UnmanagedType.I2)]
			public Int16 tOffsetNoD;
			/// <summary>長さ補正番号</summary>
			[MarshalAs(UnmanagedType.I2)]
			public Int16 tOffsetNoH;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
			public string dummy;
		}

		/// <summary>加工条件構造体</summary>
		public struct MAZ_CUT_CDT
		{
			/// <summary>材質No別</summary>
			public CUT_MTR cutmtr;
			/// <summary>カッタ別</summary>
			public CUT_MIL cutmil;
			/// <summary>カートリッジ別</summary>
			public CUT_TUR cuttur;
		}

		/// <summary>切削送り速度構造体</summary>
		public struct MAZ_FEED
		{
			/// <summary>毎分切削速度[mm/分] [0.1mm/分]</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32	fmin;
			/// <summary>毎回転切削速度[mm/回転] [0.001mm/回転]</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 frev;
		}
		/// <summary>チャック情報構造体（個別設定）</summary>
		public struct MAZ_JAW_DATA
		{
			/// <summary>DI外形・内径・フロント・外面・内面</summary>
			[MarshalAs(UnmanagedType.U2)]
			public UInt16 jawfig;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.U2)]
			public UInt16 dummy1;
			/// <summary>形状情報[mm]</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
			public UInt32[] fig;
			/// <summary>チャック径[mm]</summary>
			[MarshalAs(UnmanagedType.U4)]
			public UInt32 dia;
			/// <summary>チャックコード</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
			public string jcode;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
			public string dummy2;
		}

		/// <summary>メンテナンスチェック構造体（自由設定項目）</summary>
		public struct MAZ_LMAINTE
		{
			/// <summary>コメント</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string lpszComment;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
			public string dummy;
			/// <summary>最終処理(期限日)年</summary>
			[MarshalAs(UnmanagedType.U2)]
			public UInt16 uYear;
			/// <summary>最終処理(期限日)月</summary>
			[MarshalAs(UnmanagedType.U2)]
			public UInt16 uMonth;
			/// <summary>最終処理(期限日)日</summary>
			[MarshalAs(UnmanagedType.U2)]
			public UInt16 uDay;
			/// <summary>目標定期処理時間[hr]</summary>
			[MarshalAs(UnmanagedType.I2)]
			public Int16 nTargetTime;
			/// <summary>電源を入れてから最終処理までの時間[秒]</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 lProgressSec;
			/// <summary>不用意なクリア防止</summary>
			[MarshalAs(UnmanagedType.U4)]
			public UInt32 flgReversed;
		}

		/// <summary>NCの種類や世代を特定するために使用する構造体</summary>
		public struct MAZ_MAC_TYPE
		{
			/// <summary>パートプログラムの種類（下記MazProg参照）</summary>
			public sbyte gcodeType;
			/// <summary>アライメントダミー用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
			public string dummy1;
			/// <summary>テーブルタイプ。CNC-C70の場合は、34を返す。</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 tableType;
			/// <summary>アライメントダミー用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
			public string dummy2;
			/// <summary>
			/// Sixteen raw bytes that are returned unconverted, unlike the ByValTStr fields around
			/// them, so no terminator is stripped and the caller must turn them into text itself.
			/// In the default sequential layout this field starts at offset 16. Before it come
			/// gcodeType (1 byte), the 7-byte filler, tableType at offset 8 and the 4-byte filler.
			/// ttpcMacType follows at offset 32, and the struct is 40 bytes in all.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
			public byte[] headAxisName;
			/// <summary>ＴＴＰＣ計測機種（下記ＴＴＰＣ参照）</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 ttpcMacType;
			/// <summary>アライメントダミー用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
			public string dummy3;
		}

		/// <summary>メンテナンスチェック構造体（専用設定項目：Z先調弱シリーズのみ）</summary>
		public struct MAZ_MAINTE
		{
			/// <summary>コメント</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 49)]
			public string lpszComment;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
			public string dummy;
			/// <summary>最終処理(期限日)年</summary>
			[MarshalAs(UnmanagedType.U2)]
			public UInt16 uYear;
			/// <summary>最終処理(期限日)月</summary>
			[MarshalAs(UnmanagedType.U2)]
			public UInt16 uMonth;
			/// <summary>最終処理(期限日)日</summary>
			[MarshalAs(UnmanagedType.U2)]
			public UInt16 uDay;
			/// <summary>目標定期処理時間[hr]</summary>
			[MarshalAs(UnmanagedType.I2)]
			public Int16 nTargetTime;
			/// <summary>電源を入れてから最終処理までの時間[秒]</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 lProgressSec;
		}

		/// <summary>メンテナンスチェック専用/自由設定項目の構造体</summary>
		public struct MAZ_MAINTE_CHECK
		{
			/// <summary>専用設定項目：Z先調弱シリーズのみ対応</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 22)]
			public MAZ_MAINTE[] mainte;
			/// <summary>自由設定項目</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
			public MAZ_LMAINTE[] lmaine;
		}

		/// <summary>制御装置の現在の動作状態</summary>
		public struct MAZ_MODAL_INFO
		{
			/// <summary>正常｢0｣ 又は エラー｢以外｣</summary>
			[MarshalAs(UnmanagedType.I1)]
			public sbyte sts;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.I1)]
			public sbyte dummy1;
			/// <summary>アドレスA,B,C,U,V,W,X,Y,Z</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
			public string aux;
			/// <summary>主軸C 回転方向</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 modalS;
			/// <summary>送り速度の制御（送り速度F 単位選択)</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 modalF;
			/// <summary>補助機能Mコード</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 modalM;
			/// <summary>補助機能A,B,C,U,V,W,X,Y,Z</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 modalAux;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 dummy2;
			/// <summary>NCモーダル情報（G codes)</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
			public ushort[] modalG;
		}

		/// <summary>NCの電源を入れてからの時間を取得するのに使う構造体</summary>
		public struct MAZ_NCONTIME
		{
			/// <summary>
			/// First of six 4-byte unsigned fields with no filler between them, so the struct is 24
			/// bytes and year lies at offset 0. MazGetNcPowerOnTime writes into it through its ref
			/// parameter.
			/// </summary>
			[MarshalAs(UnmanagedType.U4)]
			/// <summary>年</summary>
			public UInt32 year;
			/// <summary>
			/// mon occupies offset 4. As a UInt32 it needs no alignment padding after year.
			/// </summary>
			[MarshalAs(UnmanagedType.U4)]
			/// <summary>月</summary>
			public UInt32 mon;
			/// <summary>
			/// day occupies offset 8, closing the first three fields, which take 12 bytes.
			/// </summary>
			[MarshalAs(UnmanagedType.U4)]
			/// <summary>日</summary>
			public UInt32 day;
			/// <summary>
			/// hor starts the second triple at offset 12. MAZ_NCTIME uses the same hor, min, sec
			/// names and order at offsets 0, 4 and 8, so the last 12 bytes here match the first 12
			/// bytes of that struct field for field.
			/// </summary>
			[MarshalAs(UnmanagedType.U4)]
			/// <summary>時</summary>
			public UInt32 hor;
			/// <summary>
			/// min occupies offset 16.
			/// </summary>
			[MarshalAs(UnmanagedType.U4)]
			/// <summary>分</summary>
			public UInt32 min;
			/// <summary>
			/// sec is the last field, at offset 20. Every field is 4-byte aligned, so the struct
			/// ends at 24 with no trailing padding.
			/// </summary>
			[MarshalAs(UnmanagedType.U4)]
			/// <summary>秒</summary>
			public UInt32 sec;
		}

		/// <summary>機械位置・現在位置・残り移動量を取得するのに使う構造体</summary>
		public struct MAZ_NCPOS
		{
			/// <summary>状態</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
			public byte[] status;
			/// <summary>軸情報</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
			public int[] data;
		}

		/// <summary>
		/// NCの工程計測、アラーム履歴を取得するのに使う構造体
		/// </summary>
		public struct MAZ_NCTIME
		{
			/// <summary>時</summary>
			[MarshalAs(UnmanagedType.U4)]
			public UInt32 hor;
			/// <summary>分</summary>
			[MarshalAs(UnmanagedType.U4)]
			public UInt32 min;
			/// <summary>秒</summary>
			[MarshalAs(UnmanagedType.U4)]
			public UInt32 sec;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)] 
			public string dummy;
		}

		/// <summary>バージョン情報</summary>
		public struct MAZ_NC_VERINFO
		{
			/// <summary>メイン（制御装置）バージョン</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
			public string szMainA;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
			public string dummy1;
			/// <summary>メイン（パネル）バージョン</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
			public string szMainB;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
			public string dummy2;
			/// <summary>ラダー（シーケンス）バージョン</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
			public string szLadder;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
			public string dummy3;
			/// <summary>ユニット番号</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
			public string szUnitName;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
			public string dummy4;
			/// <summary>シリアルナンバー（印加記号）</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
			public string szNCSerial;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
			public string dummy5;
			/// <summary>モデル文字列</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
			public string szNCModel;
			/// <summary>モデル（下記NCMD_参照）</summary>
			[MarshalAs(UnmanagedType.I1)]
			public sbyte ncType;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
			public string dummy7;
		}

		/// <summary>軸情報</summary>
		public struct MAZ_ONE_POS_INFO
		{
			/// <summary>状態</summary>
			[MarshalAs(UnmanagedType.I1)]
			public sbyte status;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
			public string dummy;
			/// <summary>移動量</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 curPos;
			/// <summary>移動量</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 macPos;
			/// <summary>移動量</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 buffer;
			/// <summary>移動量</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 remain;
		}

		/// <summary>特殊ファンクション指令の設定で使用されるのでパラメータ値を取得する構造体</summary>
		public struct MAZ_PARAM
		{
			/// <summary>タイプ</summary>
			[MarshalAs(UnmanagedType.I2)]
			public Int16 type;
			/// <summary>入力許可</summary>
			[MarshalAs(UnmanagedType.I1)]
			public sbyte input;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.I1)]
			public sbyte dummy;
			/// <summary>データ種類（下記p_data）</summary>
			public p_data data;
		}

		/// <summary>
		/// Overlays six integer views at offset 0, so the union is 4 bytes wide and writing one
		/// member rewrites the low bytes of the others. On a little-endian platform, an ldata of -1
		/// reads back as uldata 4294967295, usdata 65535, sdata -1, ucdata 255 and cdata -1. An
		/// ldata of 300 gives ucdata 44. Inside MAZ_PARAM it follows type (2 bytes), input and a
		/// 1-byte filler, so data starts at offset 4 and each parameter record is 8 bytes. The
		/// union itself does not record which member was written, so the reader picks one.
		/// </summary>
		[StructLayout(LayoutKind.Explicit)]
		public struct p_data
		{
			/// <summary>データ（Unsigned Char）</summary>
			[FieldOffset(0)]
			[MarshalAs(UnmanagedType.U1)]
			public byte ucdata;

			/// <summary>データ（Char）</summary>
			[FieldOffset(0)]
			[MarshalAs(UnmanagedType.I1)]
			public sbyte cdata;

			/// <summary>データ（Unsigned Short）</summary>
			[FieldOffset(0)]
			[MarshalAs(UnmanagedType.U2)]
			public ushort usdata;

			/// <summary>データ（Short）</summary>
			[FieldOffset(0)]
			[MarshalAs(UnmanagedType.I2)]
			public short sdata;

			/// <summary>データ（Unsigned Long）</summary>
			[FieldOffset(0)]
			[MarshalAs(UnmanagedType.U4)]
			public UInt32 uldata;

			/// <summary>データ（Long）</summary>
			[FieldOffset(0)]
			[MarshalAs(UnmanagedType.I4)]
			public Int32 ldata;
		}


		/// <summary>
		/// モニタ用構造体
		/// </summary>
		public struct MAZ_POSITION_INFO
		{
			/// <summary>
			/// Sixteen MAZ_ONE_POS_INFO records, one slot per axis up to MAZ_AXISMAX, filled by
			/// MazGetPositionInfo. Each record is 24 bytes: status (1 byte), a 7-byte filler that
			/// puts curPos at offset 8, then curPos, macPos, buffer and remain at 8, 12, 16 and 20.
			/// That makes the whole array 384 bytes. The records carry no axis name, so labels come
			/// from a separate call such as MazGetAxisName.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
			public MAZ_ONE_POS_INFO[] data;
		}


		/// <summary>NC上での加工プログラム数、登録可能最大プログラム数を取得するのに使う構造体</summary>
		public struct MAZ_PRODIR_INFO
		{
			/// <summary>NC上の加工プログラムの現在の登録総数</summary>
			[MarshalAs(UnmanagedType.I2)]
			public Int16 totalProNum;
			/// <summary>アプリケーションが認識できる加工プログラムの最大</summary>
			[MarshalAs(UnmanagedType.I2)]
			public Int16 maxProNum;
			/// <summary>ユーザ使用容量</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 useRatio;
		}

		/// <summary>NC上の加工プログラム情報を取得するのに使う構造体</summary>
		public struct MAZ_PROFILE_INFO
		{
			/// <summary>加工プログラム情報</summary>
			public MAZ_PROINFO proInfo;
			/// <summary>加工プログラムファイルのサイズ</summary>
			[MarshalAs(UnmanagedType.I8)]
			public Int64 proSize;
			/// <summary>ファイル作成日</summary>
			public MAZ_PROGRAM_DATE createDate;
			/// <summary>最終書込み日</summary>
			public MAZ_PROGRAM_DATE writeDate;
		}

		/// <summary>プログラムの日時構造体</summary>
		public struct MAZ_PROGRAM_DATE
		{
			/// <summary>年</summary>
			[MarshalAs(UnmanagedType.I2)]
			public Int16 year;	
			/// <summary>月</summary>
			[MarshalAs(UnmanagedType.I1)]
			public sbyte month;
			/// <summary>日</summary>
			[MarshalAs(UnmanagedType.I1)]
			public sbyte day;
			/// <summary>時</summary>
			[MarshalAs(UnmanagedType.I1)]
			public sbyte hour;
			/// <summary>分</summary>
			[MarshalAs(UnmanagedType.I1)]
			public sbyte min;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
			public string dummy;
		}

		/// <summary>加工プログラム情報</summary>
		public struct MAZ_PROINFO
		{
			/// <summary>ワーク工程名称</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
			public string wno;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
			public string dummy;
			/// <summary>ワーク工程コメント</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 49)]
			public string comment;
			/// <summary>アライメント合せ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
			public string dummy2;
			/// <summary>形式（下記MazProg参照）</summary>
			[MarshalAs(UnmanagedType.I1)]
			public sbyte type;
			/// <summary>アライメント合せ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
			public string dummy3;
		}

		/// <summary>加工プログラム情報</summary>
		public struct MAZ_PROINFO2
		{
			/// <summary>ワーク工程名称</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
			public string wno;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
			public string dummy;
			/// <summary>ワーク工程コメント</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 49)]
			public string comment;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
			public string dummy2;
			/// <summary>形式（下記MazProg参照）</summary>
			[MarshalAs(UnmanagedType.I1)]
			public sbyte type;
			/// <summary>アライメント合せ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
			public string dummy3;
			/// <summary>実行中ユニット番号</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 uno;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
			public string dummy4;
			/// <summary>実行中ブロック番号</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 sno;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
			public string dummy5;
			/// <summary>実行中シーケンス番号</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 bno;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
			public string dummy6;
		}

		/// <summary>割出し補正構造体（Position Offset Compensate 通称 POC）</summary>
		public struct MAZ_ROTAXISCOMP
		{
			/// <summary>全機能オン/オフ</summary>
			[MarshalAs(UnmanagedType.I1)]
			public sbyte avf;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
			public string dummy1;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 rotAxisNo1st;
			/// <summary>第1割出し軸の回転中心－水平</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 offset1stH;
			/// <summary>第1割出し軸の回転中心－垂直</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 offset1stV;
			/// <summary>第1割出し軸の回転中心－高さ寸法</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 offset1stHeight;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 rotAxisNo2nd;
			/// <summary>第2割出し軸の回転中心－水平</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 offset2ndH;
			/// <summary>第2割出し軸の回転中心－垂直</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 offset2ndV;
			/// <summary>第2割出し軸の回転中心－高さ寸法</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 offset2ndHeight;
			/// <summary>第1割出し軸のオフセット−水平</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 offsetComp1stH;
			/// <summary>第1割出し軸のオフセット−垂直</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 offsetComp1stV;
			/// <summary>第1割出し軸のオフセット−高さ寸法</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 offsetComp1stHeight;
			/// <summary>第2割出し軸のオフセット−水平</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 offsetComp2ndH;
			/// <summary>第2割出し軸のオフセット−垂直</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 offsetComp2ndV;
			/// <summary>第2割出し軸のオフセット−高さ寸法</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 offsetComp2ndHeight;
			/// <summary>傾斜面高さのオフセット−高さ寸法</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 offsetCompHeightTtpc;
			/// <summary>振れ量B</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 runoutB;
			/// <summary>振れ振り分け寸法B</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 distanceB;
			/// <summary>振れ量のオフセット</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 offsetRunoutB;
			/// <summary>AB回転角のオフセット</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 offsetDistanceB;
			/// <summary>回転テーブルの中心と第3割出し軸回転中心との水平方向（X軸方向）距離</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
			public int[] rotTable;
			/// <summary>アップ面の傾き</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
			public int[] upSurfTiltTable;
			/// <summary>回転テーブルに対する傾き</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
			public int[] rotTiltTable;
			/// <summary>回転方向</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
			public int[] rotDirectTable;
			/// <summary>拡張オフセット</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
			public int[] extOffset;
			/// <summary>回転テーブルの中心と第3割出し軸回転中心との水平方向（Z軸方向）距離</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
			public int[] rotTable2nd;
			/// <summary>［予約］</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 80)]
			public int[] dummy2;
		}

		/// <summary>主軸アタッチメント情報</summary>
		public struct MAZ_SP_ATCH_PARA
		{
			/// <summary>アタッチメント名称</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
			public string name;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
			public string dummy1;
			/// <summary>アンダードリルかリーマかを返す。アンダードリル＝０、リーマ＝１</summary>
			[MarshalAs(UnmanagedType.U2)]
			public UInt16 type;
			/// <summary>ギヤレンジを返す。無し＝０／低速＝１／中速＝２／高速＝３</summary>
			[MarshalAs(UnmanagedType.U2)]
			public UInt16 gear;
			/// <summary>主軸回転方向を返す。無し＝０／正転＝１／逆転＝２</summary>
			[MarshalAs(UnmanagedType.U2)]
			public UInt16 rot;
			/// <summary>使用工具番号を返す。アタッチメント指令（Ｇ８５）を呼び出さないときの使用工具番号を確認するのが目的。</summary>
			[MarshalAs(UnmanagedType.U2)]
			public UInt16 tno;
			/// <summary>割出し量を返す。単位=0.01degree。変更した場合は割出し角度が変わるアタッチメント仕様であっても表示更新しない</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 sp_ang;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 ofs_ang;
			/// <summary>立上り時間を返す。単位=msec </summary>
			[MarshalAs(UnmanagedType.U4)]
			public UInt32 rpm;
			/// <summary>アタッチメント基準原点位置を返す。</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
			public int[] offset;
			/// <summary>チェンジ点</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
			public int[] chg_pos;
			/// <summary>自動締め緩め点</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
			public int[] atc_pos;
			/// <summary>カバーオープン点</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
			public int[] cvr_pos;
			/// <summary>シフトリミット値を返す。カバー開閉指令ＧＧ６０／ＧＧ６１、レバー締緩指令（Ｇ６４）の時のＸ軸移動の制限に使用</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
			public int[] sft_lmt;
			/// <summary>退避時／切削時の送り設定値（上）を返す。単位＝０．００１ｍｍ／ｒｅｖ。Ｇ８５指令うち、最初の状態（退避時）になるときに使用</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
			public UInt32[] res_rap_feed;
			/// <summary>退避時／切削時の送り設定値（下）を返す。単位＝０．００１ｍｍ／ｒｅｖ。Ｇ８５指令のうち、２回目の状態（切削時）になるときに使用。</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
			public UInt32[] res_cut_feed;
			/// <summary>最大指令工程数のうち、手動M98呼び出しの場合の指令工程数について、退避時は1回目、切削時が2回目の最大合計工程数を表示する。</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
			public UInt16[] total_point;
			/// <summary>現在のアタッチメント形態における工程割出し停止位置を返す。（各工程数分の割出し角度指定が可能。）</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
			public Int16[] rot_point;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
			public UInt16[] lmt_rpm;
			/// <summary>直状補正量を返す。</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
			public Int32[] lin_comp_err;
			/// <summary>回転補正量を返す。</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
			public Int32[] rot_comp_err;
			/// <summary>片持ち式近似補正量を返す。</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
			public Int32[] center_comp;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
			public string dummy2;
		}

		/// <summary>刃具情報（NC寸法）構造体</summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct MAZ_TD
		{
			/// <summary>
			/// These are the first 4 bytes of each 384-byte tool record. The 36-byte filler after
			/// them puts td_common at offset 40, and td_common's 208 bytes put td_various at offset
			/// 248. Pack = 1 adds no hidden padding, so every offset comes only from the declared
			/// sizes. Changing any SizeConst shifts all later fields and the 384-byte stride that
			/// MAZ_TDALL repeats 20 times, 7680 bytes in total.
			/// </summary>
			[MarshalAs(UnmanagedType.U4)]
			/// <summary>AVFﾌﾗｸﾞ</summary>
			public UInt32 avf;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 36)]
			public string dummy;
			/// <summary>共通刃具寸法</summary>
			public MAZ_TD_COMMON td_common;
			/// <summary>工法別の寸法</summary>
			public MAZ_TD_VARIOUS td_various;
		}

		/// <summary>対象刃具の刃具情報（NC寸法）・寸法変更時の設定情報構造体</summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct MAZ_TDALL
		{
			/// <summary>刃具情報（NC寸法）</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
			public MAZ_TD[] tdata;
		}

		/// <summary>刃具補正情報構造体</summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct MAZ_TDCOMP
		{
			/// <summary>刃具基本情報</summary>
			public MAZ_TOOLINFO info;
			/// <summary>全機能ﾌﾗｸﾞ　未使用</summary>
			[MarshalAs(UnmanagedType.U4)]
			public UInt32 sts;

			/// <summary>現在のツールセットの位置 X 座標[0.001mm]</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 toolsetX;
			/// <summary>現在のツールセットの位置 Z 座標[0.001mm]</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 toolsetZ;
			/// <summary>摩耗補正量　X 軸[0.001mm]</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 offsetX;
			/// <summary>摩耗補正量　Y 軸[0.001mm]</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 offsetY;
			/// <summary>摩耗補正量　Z 軸[0.001mm]</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 offsetZ;
			/// <summary>直状補正量　Z 軸[0.001mm]</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 lengthA;
			/// <summary>片持ち式近似補正 B 軸[0.001mm]</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 lengthB;
			/// <summary>カッタ径[0.001mm]</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 radius;
			/// <summary>生産へのオフセット長さ補正前値[0.001mm]</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 LenOffset;
			/// <summary>生産へのオフセット半径補正前値[0.001mm]</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 RadOffset;
			/// <summary>生産へのオフセット長さ補正番号前値</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 LenCompno;
			/// <summary>生産へのオフセット半径補正番号前値</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 RadCompno;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
			public string dummy;
		}

		/// <summary>刃具補正情報構造体</summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct MAZ_TDCOMPALL
		{
			/// <summary>刃具補正情報</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
			public MAZ_TDCOMP[] offset;
		}

		/// <summary>バックボーリング情報構造体</summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct MAZ_TD_BACK_BOR
		{
			/// <summary>共通回転工具情報</summary>
			public MAZ_TD_MILLING_COMMON td_milling_common;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
			public string dummy1;
			/// <summary>
			/// A single unsigned byte at offset 80 of the 136-byte view, after the 64-byte milling
			/// header and a 16-byte filler. By its comment it stores kilowatts times 100, so 150
			/// means 1.5 kW and 255, or 2.55 kW, is the most one byte can hold. The 55-byte filler
			/// that follows ends the view at 136, the same layout as MAZ_TD_BACK_FACE and
			/// MAZ_TD_BORING.
			/// </summary>
			[MarshalAs(UnmanagedType.U1)]
			/// <summary>主軸最大動力[Kw]×100</summary>
			public byte horsepower;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 55)]
			public string dummy2;
		}

		/// <summary>バックフェースカッタ情報構造体</summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct MAZ_TD_BACK_FACE
		{
			/// <summary>共通回転工具情報</summary>
			public MAZ_TD_MILLING_COMMON td_milling_common;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
			public string dummy1;
			/// <summary>主軸最大動力[Kw]×100</summary>
			[MarshalAs(UnmanagedType.U1)]
			public byte horsepower;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 55)]
			public string dummy2;
		}

		/// <summary>バレルバイト情報構造体</summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct MAZ_TD_BARREL
		{
			/// <summary>共通回転工具情報</summary>
			public MAZ_TD_MILLING_COMMON td_milling_common;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
			public string dummy1;
			/// <summary>主軸最大動力[Kw]×100</summary>
			[MarshalAs(UnmanagedType.U1)]
			public byte horsepower;
			/// <summary>推力[Kg]</summary>
			[MarshalAs(UnmanagedType.U1)]
			public byte thrust;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 14)]
			public string dummy2;
			/// <summary>ノーズR[0.001mm]</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 brad1;
			/// <summary>挿入径[0.001mm]</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 dia2;
			/// <summary>切削能力[0.001mm]</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 cutlen;
			/// <summary>膨らみノーズR[0.001mm]</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 brad2;
			/// <summary>段差保証距離[0.001mm]</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 rheight;
			/// <summary>バレルバイトタイプ</summary>
			[MarshalAs(UnmanagedType.U2)]
			public UInt16 btype;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 18)]
			public string dummy3;
		}

		/// <summary>ボーリングバー情報構造体</summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct MAZ_TD_BORING
		{
			/// <summary>共通回転工具情報</summary>
			public MAZ_TD_MILLING_COMMON td_milling_common;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
			public string dummy1;
			/// <summary>主軸最大動力[Kw]×100</summary>
			[MarshalAs(UnmanagedType.U1)]
			public byte horsepower;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 55)]
			public string dummy2;
		}
		
		/// <summary>バレルエンドミル情報構造体</summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct MAZ_TD_B_ENDMILL
		{
			/// <summary>共通回転工具情報</summary>
			public MAZ_TD_MILLING_COMMON td_milling_common;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
			public string dummy1;
			/// <summary>主軸最大動力[Kw]×100</summary>
			[MarshalAs(UnmanagedType.U1)]
			public byte horsepower;
			/// <summary>推力[Kg]</summary>
			[MarshalAs(UnmanagedType.U1)]
			public byte thrust;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
			public string dummy2;
			/// <summary>刃数</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 teeth;
			/// <summary>切込み量[0.001mm]</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 cutdepth;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
			public string dummy3;
		}

		/// <summary>チャンファーカッタ情報構造体</summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct MAZ_TD_CHAMFER
		{
			/// <summary>共通回転工具情報</summary>
			public MAZ_TD_MILLING_COMMON td_milling_common;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
			public string dummy1;
			/// <summary>主軸最大動力[Kw]×100</summary>
			[MarshalAs(UnmanagedType.U1)]
			public byte horsepower;
			/// <summary>推力[Kg]</summary>
			[MarshalAs(UnmanagedType.U1)]
			public byte thrust;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
			public string dummy2;
			/// <summary>刃数</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 teeth;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
			public string dummy3;
			/// <summary>チャンファー角度[度]×10000</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 chamferangle;
			/// <summary>最小径[0.001mm]</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 minimumdia;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string dummy4;
		}

		/// <summary>チップバキューム情報構造体</summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct MAZ_TD_CHIP_VAC
		{
			/// <summary>共通回転工具情報</summary>
			public MAZ_TD_MILLING_COMMON td_milling_common;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 72)]
			public string dummy;
		}

		/// <summary>共通刃具寸法</summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct MAZ_TD_COMMON
		{
			/// <summary>工具番号</summary>
			[MarshalAs(UnmanagedType.U2)]
			public UInt16 tno;
			/// <summary>サフィックス（Prefix）</summary>
			[MarshalAs(UnmanagedType.U1)]
			public byte name;
			/// <summary>パート（Part）</summary>
			[MarshalAs(UnmanagedType.U1)]
			public byte part;
			/// <summary>呼び[0.1mm]</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 nom;
			/// <summary>サフィックス（Suffix）</summary>
			[MarshalAs(UnmanagedType.U1)]
			public byte itf;
			/// <summary>サフィックス（Suffix attr）</summary>
			[MarshalAs(UnmanagedType.U1)]
			public byte suf;
			/// <summary>サフィックス（Suffix attr）</summary>
			[MarshalAs(UnmanagedType.U1)]
			public byte sufatr;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.I1)]
			public sbyte dummy1;
			/// <summary>一番長い刃具の番号</summary>
			[MarshalAs(UnmanagedType.U2)]
			public UInt16 pkno;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
			public string dummy2;
			/// <summary>
			/// Starts the length block at offset 16 of the 208-byte common section. Before it come
			/// tno, name, part, nom (offset 4), the suffix and filler bytes at 8 to 11, pkno at 12
			/// and a 2-byte filler. lengthA, lengthB, lengthC and diameter take bytes 16 to 31, and
			/// the 8-byte toolsetX and toolsetZ follow at 32 and 40. With Pack = 1 those Int64
			/// fields are not realigned, so their offsets hold only while every earlier size stays
			/// as declared.
			/// </summary>
			[MarshalAs(UnmanagedType.I4)]
			/// <summary>直状補正量[0.001mm]</summary>
			public Int32 lengthA;
			/// <summary>片持ち式近似補正[0.001mm]</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 lengthB;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 lengthC;
			/// <summary>直径（DS）[0.001mm]</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 diameter;
			/// <summary>ツールセットＸ座標[0.001mm]</summary>
			[MarshalAs(UnmanagedType.I8)]
			public Int64 toolsetX;
			/// <summary>ツールセットＺ座標[0.001mm]</summary>
			[MarshalAs(UnmanagedType.I8)]
			public Int64 toolsetZ;
			/// <summary>ツール基準回転角[1.0度]</summary>
			[MarshalAs(UnmanagedType.I2)]
			public Int16 rotate;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
			public string dummy3;
			/// <summary>使用材質</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
			public string mtr;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
			public string dummy4;
			/// <summary>参照ソケット番号</summary>
			[MarshalAs(UnmanagedType.I2)]
			public Int16 holdno;
			/// <summary>ソケットタイプ</summary>
			[MarshalAs(UnmanagedType.I2)]
			public Int16 holdtype;
			/// <summary>最大寿命[0.1回・分]</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 lifetime;
			/// <summary>使用寿命[0.1回・分]</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 usetime;
			/// <summary>最大回数</summary>
			[MarshalAs(UnmanagedType.U2)]
			public UInt16 lifenumber;
			/// <summary>使用回数</summary>
			[MarshalAs(UnmanagedType.U2)]
			public UInt16 usenumber;
			/// <summary>群管理グループ</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 gno;
			/// <summary>補正番号</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 compno;
			/// <summary>工具管理ID</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
			public string idno;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)]
			public string dummy5;
			/// <summary>摩耗許容差Ｘ軸[0.001mm]</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 wearcompX;
			/// <summary>摩耗許容差Ｚ軸[0.001mm]</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 wearcompZ;
			/// <summary>摩耗許容差Ｙ軸[0.001mm]</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 wearcompY;
			/// <summary>摩耗限界値Ｘ軸[0.001mm]</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 maxwearX;
			/// <summary>摩耗限界値Ｚ軸[0.001mm]</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 maxwearZ;
			/// <summary>摩耗限界値Ｙ軸[0.001mm]</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 maxwearY;
			/// <summary>使用機種</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
			public string model;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
			public string dummy6;
			/// <summary>先調弱用のＴ先端補正量Ｘ[0.001mm]</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 teyecompX;
			/// <summary>先調弱用のＴ先端補正量Ｚ[0.001mm]</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 teyecompZ;
			/// <summary>参照ソケットの長さ[0.001mm]</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 holdlength;
			/// <summary>参照ソケットの径[0.001mm]</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 holddiam;
			/// <summary>オプション機能フラグ　未使用</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 sts;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 28)]
			public string dummy7;
		}

		/// <summary>ドリル情報構造体</summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct MAZ_TD_DRILL
		{
			/// <summary>共通回転工具情報</summary>
			public MAZ_TD_MILLING_COMMON td_milling_common;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
			public string dummy1;
			/// <summary>ｴｯｼﾞ角度[度]×100</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 edgang;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
			public string dummy2;
			/// <summary>主軸最大動力[Kw]×100</summary>
			[MarshalAs(UnmanagedType.U1)]
			public byte horsepower;
			/// <summary>推力[Kg]</summary>
			[MarshalAs(UnmanagedType.U1)]
			public byte thrust;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
			public string dummy3;
			/// <summary>刃数</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 teeth;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
			public string dummy4;
			/// <summary>限界寿命</summary>
			[MarshalAs(UnmanagedType.U2)]
			public UInt16 threshold;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 38)]
			public string dummy5;
		}

		/// <summary>エンドミル情報構造体</summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct MAZ_TD_ENDMILL
		{
			/// <summary>共通回転工具情報</summary>
			public MAZ_TD_MILLING_COMMON td_milling_common;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
			public string dummy1;
			/// <summary>主軸最大動力[Kw]×100</summary>
			[MarshalAs(UnmanagedType.U1)]
			public byte horsepower;
			/// <summary>推力[Kg]</summary>
			[MarshalAs(UnmanagedType.U1)]
			public byte thrust;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
			public string dummy2;
			/// <summary>刃数</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 teeth;
			/// <summary>切込み量[0.001mm]</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 cutdepth;
			/// <summary>ｺｰﾅｰR[0.001mm]</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 cornerR;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 36)]
			public string dummy3;
		}

		/// <summary>エラー情報構造体</summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct MAZ_TD_ERROR
		{
			/// <summary>失敗した項目Noのｾｯﾄ</summary>
			[MarshalAs(UnmanagedType.U1)]
			public byte failure;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
			public string dummy1;
			/// <summary>失敗した項目</summary>
			[MarshalAs(UnmanagedType.U4)]
			public UInt32 err_flg1;
			/// <summary>失敗した項目</summary>
			[MarshalAs(UnmanagedType.U4)]
			public UInt32 err_flg2;
			/// <summary>失敗した項目</summary>
			[MarshalAs(UnmanagedType.U4)]
			public UInt32 err_flg3;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 36)]
			public string dummy2;
		}

		/// <summary>エラー情報構造体</summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct MAZ_TD_ERRORALL
		{
			/// <summary>エラー情報</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
			public MAZ_TD_ERROR[] tdata_err;
		}

		/// <summary>フェースカッタ情報構造体</summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct MAZ_TD_FACEMILL
		{
			/// <summary>共通回転工具情報</summary>
			public MAZ_TD_MILLING_COMMON td_milling_common;
			/// <summary>穴空け工程カッタｵﾌｾｯﾄのﾃｰﾊﾟ角[度]×100</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 cutang;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
			public string dummy1;
			/// <summary>主軸最大動力[Kw]×100</summary>
			[MarshalAs(UnmanagedType.U1)]
			public byte horsepower;
			/// <summary>推力[Kg]</summary>
			[MarshalAs(UnmanagedType.U1)]
			public byte thrust;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
			public string dummy2;
			/// <summary>刃数</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 teeth;
			/// <summary>切込み量[0.001mm]</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 cutdepth;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
			public string dummy3;
		}

		/// <summary>共通旋削工具情報</summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct MAZ_TD_GENERAL
		{
			/// <summary>共通旋削工具情報</summary>
			public MAZ_TD_TURNING_COMMON td_turning_common;
			/// <summary>先端角度[度]×100</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 cutang;
			/// <summary>逃げ角[度]×100</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 edgang;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
			public string dummy1;
			/// <summary>把握幅1[0.001mm]</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 holdwidth1;
			/// <summary>把握幅2[0.001mm]</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 holdwidth2;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
			public string dummy2;
			/// <summary>溝切り幅[0.001mm]</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 twidth;
			/// <summary>ﾊﾞｯｸﾌﾞﾗｲﾄﾊﾞｲﾄ番号:13</summary>
			[MarshalAs(UnmanagedType.U1)]
			public byte lbbno;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 39)]
			public string dummy3;
		}

		/// <summary>溝切削カッタ情報</summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct MAZ_TD_GROOVE
		{
			/// <summary>共通旋削工具情報</summary>
			public MAZ_TD_TURNING_COMMON td_turning_common;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
			public string dummy1;
			/// <summary>把握幅１</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 holdwidth1;
			/// <summary>把握幅２</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 holdwidth2;
			/// <summary>ｴｯｼﾞ幅</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 edgwidth;
			/// <summary>溝切り幅</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 twidth;
			/// <summary>溝切り深さ</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 grvdepth;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 36)]
			public string dummy2;
		}

		/// <summary>レーザーヘッド情報構造体</summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct MAZ_TD_LASER_HEAD
		{
			/// <summary>共通回転工具情報</summary>
			public MAZ_TD_MILLING_COMMON td_milling_common;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string dummy1;
			/// <summary>レーザー Z 値オフセット量[0.001mm]</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 lamofs;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 36)]
			public string dummy2;
		}

		/// <summary>共通回転工具情報</summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct MAZ_TD_MILLING_COMMON
		{
			/// <summary>長さ補正量（回転工具に相対する刃具とﾃｰﾌﾞﾙの距離）[0.001mm]</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 lengcomp;
			/// <summary>回転刃具の最大回転数[rpm]</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 maxrotate;
			/// <summary>刃先角度[度]×100</summary>
			[MarshalAs(UnmanagedType.I2)]
			public Int16 tipangle;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
			public string dummy1;
			/// <summary>半径補正量[mm］</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 radcomp;
			/// <summary>半径補正の補正番号</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 radcomp_no;
			/// <summary>長さ補正量[mm］</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 lencomp;
			/// <summary>長さ補正量の補正番号</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 lencomp_no;
			/// <summary>ﾌﾗﾝｼﾞ角度[度]×100（99.95998度=9995998）</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 anglecomp;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string dummy2;
		}

		/// <summary>リーマ情報構造体</summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct MAZ_TD_REAMER
		{
			/// <summary>共通回転工具情報</summary>
			public MAZ_TD_MILLING_COMMON td_milling_common;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 72)]
			public string dummy;
		}
		
		/// <summary>センサ付きミリングチャック情報</summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct MAZ_TD_SENSOR_MILL
		{
			/// <summary>共通回転工具情報</summary>
			public MAZ_TD_MILLING_COMMON td_milling_common;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 72)]
			public string dummy;
		}

		/// <summary>SET（工法別）</summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct MAZ_TD_SET_INFO
		{
			/// <summary>SET（工法別）項目１</summary>
			[MarshalAs(UnmanagedType.U4)]
			public UInt32 setflg1;
			/// <summary>SET（工法別）項目２</summary>
			[MarshalAs(UnmanagedType.U4)]
			public UInt32 setflg2;
			/// <summary>SET（工法別）項目３</summary>
			[MarshalAs(UnmanagedType.U4)]
			public UInt32 setflg3;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.U4)]
			public UInt32 dummy;
		}
		
		/// <summary>特殊回転工具情報</summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct MAZ_TD_SPECIAL
		{
			/// <summary>共通回転工具情報</summary>
			public MAZ_TD_MILLING_COMMON td_milling_common;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
			public string dummy1;
			/// <summary>主軸最大動力[Kw]×100</summary>
			[MarshalAs(UnmanagedType.U1)]
			public byte horsepower;
			/// <summary>推力[Kg]</summary>
			[MarshalAs(UnmanagedType.U1)]
			public byte thrust;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 54)]
			public string dummy2;
		}

		/// <summary>スポットドリル情報構造体</summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct MAZ_TD_SPOT
		{
			/// <summary>共通回転工具情報</summary>
			public MAZ_TD_MILLING_COMMON td_milling_common;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
			public string dummy1;
			/// <summary>ｴｯｼﾞ角度[度]×100</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 edgang;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
			public string dummy2;
		}

		/// <summary>タップ情報</summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct MAZ_TD_TAP
		{
			/// <summary>共通回転工具情報</summary>
			public MAZ_TD_MILLING_COMMON td_milling_common;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
			public string dummy1;
			/// <summary>回転数</summary>
			[MarshalAs(UnmanagedType.U2)]
			public UInt16 taprfeed;
			/// <summary>タップタイプ（下記MAZ_TAPTYPE_CONT_：コントロールタップ、下記MAZ_TAPTYPE_FLOAT_：フローティングタップ）</summary>
			[MarshalAs(UnmanagedType.U1)]
			public byte taptype;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 61)]
			public string dummy2;
		}

		/// <summary>
		/// 回転工具ドリル情報
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct MAZ_TD_T_DRILL
		{
			/// <summary>共通旋削工具情報</summary>
			public MAZ_TD_TURNING_COMMON td_turning_common;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
			public string dummy1;
			/// <summary>ｴｯｼﾞ角度[度]×100</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 edgang;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
			public string dummy2;
		}

		/// <summary>特殊旋削工具情報</summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct MAZ_TD_T_SPECIAL
		{
			/// <summary>共通旋削工具情報</summary>
			public MAZ_TD_TURNING_COMMON td_turning_common;
			/// <summary>先端角度[度]×100</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 cutang;
			/// <summary>逃げ角[度]×100</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 edgang;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
			public string dummy1;
			/// <summary>把握幅１[0.001mm]</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 holdwidth1;
			/// <summary>把握幅２[0.001mm]</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 holdwidth2;
			/// <summary>溝切り幅[0.001mm]</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 twidth;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 48)]
			public string dummy2;
		}

		/// <summary>
		/// 回転工具タップ情報
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct MAZ_TD_T_TAP
		{
			/// <summary>共通旋削工具情報</summary>
			public MAZ_TD_TURNING_COMMON td_turning_common;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
			public string dummy1;
			/// <summary>回転数</summary>
			[MarshalAs(UnmanagedType.U2)]
			public UInt16 taprfeed;
			/// <summary>タップタイプ（下記MAZ_TAPTYPE_CONT_：コントロールタップ、下記MAZ_TAPTYPE_FLOAT_：フローティングタップ）</summary>
			[MarshalAs(UnmanagedType.U1)]
			public byte taptype;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 61)]
			public string dummy2;
		}

		/// <summary>工法別の寸法</summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct MAZ_TD_VARIOUS
		{
			/// <summary>工法別データ</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 136)]
			private byte[] data;
			
			/// <summary>共通旋削工具情報</summary>
			public MAZ_TD_GENERAL td_general
			{
				// Turning-family view: the 64-byte MAZ_TD_TURNING_COMMON header, then cutang at
				// offset 64 and edgang at 68, an 8-byte filler, holdwidth1 and holdwidth2 at 80
				// and 84, a 4-byte filler, twidth at 92 and the single lbbno byte at 96. A 39-byte
				// filler ends exactly at 136, the length of data.
				get	
				{
					// Each read passes the whole 136-byte array to Deserialize again and returns a
					// fresh struct copy. Take several fields from one local rather than repeated
					// property reads; changing that copy leaves data untouched. A
					// default-constructed MAZ_TD holds a null array here, so these views are meant
					// for records that MazGetToolData or MazGetAllToolData has filled.
					return this.data.Deserialize<MAZ_TD_GENERAL>();
				}
			}
			/// <summary>溝切削カッタ情報</summary>
			public MAZ_TD_GROOVE td_groove
			{
				// Groove view: after the 64-byte turning header and a 16-byte filler come five
				// Int32 values at offsets 80, 84, 88, 92 and 96: holdwidth1, holdwidth2, edgwidth,
				// twidth and grvdepth. A 36-byte filler finishes the 136 bytes.
				get
				{
					// Decodes the same array as every other view. Nothing in MAZ_TD_VARIOUS
					// records which tool kind the bytes describe, so the caller must choose the
					// view before trusting these widths.
					return this.data.Deserialize<MAZ_TD_GROOVE>();
				}
			}
			/// <summary>ネジ切削カッタ情報</summary>
			public MAZ_TD_THREAD td_thread
			{
				// Thread view: holdwidth1 and holdwidth2 sit at offsets 80 and 84 as in the groove
				// view. A 4-byte filler then puts twidth at 92, where the groove and general views
				// also keep it. Groove's edgwidth at 88 falls into this view's filler, and 40
				// filler bytes end the view.
				get
				{
					// Reading a groove-filled record through this view returns the same holdwidth
					// and twidth numbers because the byte positions agree. Only edgwidth and
					// grvdepth are hidden inside filler strings.
					return this.data.Deserialize<MAZ_TD_THREAD>();
				}
			}
			/// <summary>回転工具ドリル情報</summary>
			public MAZ_TD_T_DRILL td_t_drill
			{
				// Drill view on the turning header: a 4-byte filler puts edgang at offset 68,
				// where td_general also keeps edgang, and 64 filler bytes follow to reach 136.
				get
				{
					// Only one field beyond the header carries data. Per its comment, edgang is
					// degrees times 100, so 11800 stands for 118 degrees.
					return this.data.Deserialize<MAZ_TD_T_DRILL>();
				}
			}
			/// <summary>回転工具タップ情報</summary>
			public MAZ_TD_T_TAP td_t_tap
			{
				// Tap view on the turning header: an 8-byte filler puts the UInt16 taprfeed at
				// offset 72 and the taptype byte at 74, then 61 filler bytes. The milling-header
				// td_tap view uses the same tail offsets.
				get
				{
					// Under Pack = 1, taprfeed's two bytes are read straight from offsets 72 and
					// 73 with no alignment gap. Being unsigned 16-bit, it cannot hold more than
					// 65535.
					return this.data.Deserialize<MAZ_TD_T_TAP>();
				}
			}
			/// <summary>特殊旋削工具情報</summary>
			public MAZ_TD_T_SPECIAL td_t_special
			{
				// Special turning view: cutang and edgang at 64 and 68 as in td_general, then a
				// 4-byte filler, holdwidth1 at 76, holdwidth2 at 80 and twidth at 84, with 48
				// filler bytes. These width offsets differ from td_general's 80, 84 and 92, so the
				// two views are not interchangeable.
				get
				{
					// For example, twidth read through this view from a record laid out as
					// td_general returns the bytes at offset 84, which there hold holdwidth2.
					return this.data.Deserialize<MAZ_TD_T_SPECIAL>();
				}
			}
			/// <summary>エンドミル情報構造体</summary>
			public MAZ_TD_ENDMILL td_endmill
			{
				// Milling-family view: the 64-byte MAZ_TD_MILLING_COMMON header, a 16-byte filler,
				// horsepower and thrust bytes at 80 and 81, and a 6-byte filler. teeth, cutdepth
				// and cornerR follow at 88, 92 and 96, then 36 filler bytes.
				get
				{
					// thrust is one unsigned byte, so per its comment it covers 0 to 255 kg. teeth
					// is an Int32 here, while the tool file record MAZ_TF_EM keeps its teeth in a
					// single byte.
					return this.data.Deserialize<MAZ_TD_ENDMILL>();
				}
			}
			/// <summary>フェースカッタ情報構造体</summary>
			public MAZ_TD_FACEMILL td_facemill
			{
				// Face mill view. Unlike the other milling views it uses the first four bytes
				// after the header, putting cutang at offset 64. A 12-byte filler keeps horsepower
				// and thrust at 80 and 81, with teeth at 88, cutdepth at 92 and 40 filler bytes
				// after them.
				get
				{
					// teeth and cutdepth sit at 88 and 92 in both this view and td_endmill, so
					// those two numbers read the same through either view. Only cutang and cornerR
					// differ.
					return this.data.Deserialize<MAZ_TD_FACEMILL>();
				}
			}
			/// <summary>チャンファーカッタ情報構造体</summary>
			public MAZ_TD_CHAMFER td_chamfer
			{
				// Chamfer view: horsepower and thrust at 80 and 81 and teeth at 88, as in
				// td_endmill. A 4-byte filler covers offset 92, where the end mill keeps cutdepth.
				// chamferangle follows at 96 and minimumdia at 100, with 32 filler bytes after
				// them.
				get
				{
					// By its comment, chamferangle is degrees times 10000, so 45 degrees is stored
					// as 450000. That scale is 100 times finer than the tipangle of the milling
					// header.
					return this.data.Deserialize<MAZ_TD_CHAMFER>();
				}
			}
			/// <summary>バレルエンドミル情報構造体</summary>
			public MAZ_TD_B_ENDMILL td_b_endmill
			{
				// Barrel end mill view: horsepower, thrust, teeth and cutdepth use the same slots
				// as td_endmill (80, 81, 88, 92). There is no cornerR, so offset 96 onward is 40
				// filler bytes.
				get
				{
					// This view and td_endmill differ only in whether offsets 96 to 99 are
					// decoded, so a cornerR stored there reads as filler here.
					return this.data.Deserialize<MAZ_TD_B_ENDMILL>();
				}
			}
			/// <summary>特殊回転工具情報</summary>
			public MAZ_TD_SPECIAL td_special
			{
				// Special milling view: horsepower at 80 and thrust at 81 are its only fields
				// after the header and the 16-byte filler, and 54 filler bytes close the 136.
				get
				{
					// Its two fields are a prefix of td_endmill's layout, so for any record both
					// views report the same power and thrust.
					return this.data.Deserialize<MAZ_TD_SPECIAL>();
				}
			}
			/// <summary>センサ付きミリングチャック情報</summary>
			public MAZ_TD_SENSOR_MILL td_sensor_mill
			{
				// Sensor milling chuck view: just the 64-byte milling header and 72 filler bytes.
				// Only lengcomp, maxrotate, tipangle, the radius and length compensation pairs and
				// anglecomp carry data.
				get
				{
					// Its layout is byte for byte the same as td_chip_vac and td_reamer, so all
					// three return identical values for one record. Which name applies is decided
					// outside this struct.
					return this.data.Deserialize<MAZ_TD_SENSOR_MILL>();
				}
			}
			/// <summary>チップバキューム情報構造体</summary>
			public MAZ_TD_CHIP_VAC td_chip_vac
			{
				// Chip vacuum view: header plus a 72-byte filler again. In the header, lengcomp is
				// at 0, maxrotate at 4 and tipangle (an Int16) at 8. A 2-byte filler keeps radcomp
				// at 12, radcomp_no at 16, lencomp at 20, lencomp_no at 24 and anglecomp at 28.
				get
				{
					// Every milling view starts with the same 64-byte header at offset 0, so
					// td_milling_common comes out the same whichever of them is read.
					return this.data.Deserialize<MAZ_TD_CHIP_VAC>();
				}
			}
			/// <summary>スポットドリル情報構造体</summary>
			public MAZ_TD_SPOT td_spot
			{
				// Spot drill view: a 4-byte filler puts edgang at offset 68, then 64 filler bytes.
				// It has the same shape as td_t_drill, except that the first 64 bytes are decoded
				// as a milling header instead of a turning one.
				get
				{
					// One record read through td_spot and td_t_drill gives the same edgang but
					// different header fields. For example, lengcomp at offset 0 of the milling
					// header covers the turning header's angle, index_select and filler bytes.
					return this.data.Deserialize<MAZ_TD_SPOT>();
				}
			}
			/// <summary>ドリル情報構造体</summary>
			public MAZ_TD_DRILL td_drill
			{
				// Drill view: edgang at 68 as in td_spot, an 8-byte filler, horsepower at 80,
				// thrust at 81 and a 6-byte filler. Then come teeth at 88, a 4-byte filler, the
				// UInt16 threshold at 96 and 38 filler bytes.
				get
				{
					// threshold is unsigned 16-bit and ranges from 0 to 65535. teeth shares offset
					// 88 with the end mill and chamfer views, so those views agree on it.
					return this.data.Deserialize<MAZ_TD_DRILL>();
				}
			}
			/// <summary>バックフェースカッタ情報構造体</summary>
			public MAZ_TD_BACK_FACE td_back_face
			{
				// Back face cutter view: only horsepower at offset 80 follows the header and
				// 16-byte filler, then 55 filler bytes. No thrust is decoded, so offset 81 is
				// filler here although other views read thrust there.
				get
				{
					// Its layout matches td_boring and td_bbbar exactly, so those three return the
					// same horsepower for a given record.
					return this.data.Deserialize<MAZ_TD_BACK_FACE>();
				}
			}
			/// <summary>リーマ情報構造体</summary>
			public MAZ_TD_REAMER td_reamer
			{
				// Reamer view: the milling header followed by 72 filler bytes, with no
				// tool-specific field. Each compensation amount in the header is paired with its
				// number: radcomp with radcomp_no at 16, lencomp with lencomp_no at 24.
				get
				{
					// Per its comment, tipangle is an Int16 of degrees times 100, so its largest
					// value, 32767, stands for 327.67 degrees.
					return this.data.Deserialize<MAZ_TD_REAMER>();
				}
			}
			/// <summary>タップ情報構造体</summary>
			public MAZ_TD_TAP td_tap
			{
				// Tap view on the milling header: taprfeed as a UInt16 at offset 72 and taptype as
				// a byte at 74, exactly the tail of td_t_tap. Only the first 64 bytes are decoded
				// differently between the two.
				get
				{
					// taptype is a single unsigned byte at offset 74. A 61-byte filler follows it
					// and ends the view at 136.
					return this.data.Deserialize<MAZ_TD_TAP>();
				}
			}
			/// <summary>ボーリングバー情報構造体</summary>
			public MAZ_TD_BORING td_boring
			{
				// Boring bar view with one decoded byte beyond the header: horsepower at offset
				// 80, between a 16-byte and a 55-byte filler.
				get
				{
					// No view decodes bytes 32 to 63 of the milling header, so that 32-byte filler
					// of MAZ_TD_MILLING_COMMON is shared by all milling views.
					return this.data.Deserialize<MAZ_TD_BORING>();
				}
			}
			/// <summary>バックボーリング情報構造体</summary>
			public MAZ_TD_BACK_BOR td_bbbar
			{
				// Back boring view: the property is td_bbbar, but it decodes as MAZ_TD_BACK_BOR,
				// whose horsepower layout is described at that struct's field.
				get
				{
					// Like the other getters, each access decodes the array anew and returns a
					// separate value.
					return this.data.Deserialize<MAZ_TD_BACK_BOR>();
				}
			}
			/// <summary>レーザーヘッド情報構造体</summary>
			public MAZ_TD_LASER_HEAD td_laser_head
			{
				// Laser head view: a 32-byte filler after the header places lamofs at offset 96,
				// then 36 filler bytes. Offset 96 also holds td_endmill's cornerR, td_chamfer's
				// chamferangle and td_drill's threshold.
				get
				{
					// By its comment, lamofs is an Int32 in thousandths of a millimetre, so 1500
					// means 1.5 mm and negative offsets are representable.
					return this.data.Deserialize<MAZ_TD_LASER_HEAD>();
				}
			}
			/// <summary>バレルバイト情報構造体</summary>
			public MAZ_TD_BARREL td_barrel
			{
				// Barrel view: horsepower and thrust at 80 and 81 and a 14-byte filler. Five Int32
				// fields follow (brad1, dia2, cutlen, brad2, rheight) at 96 through 112, then
				// btype as a UInt16 at 116 and 18 filler bytes to 136.
				get
				{
					// This view decodes 24 bytes after offset 80, more than any other, so a size
					// change in the header or fillers shifts the most fields here.
					return this.data.Deserialize<MAZ_TD_BARREL>();
				}
			}
		}

		/// <summary>ネジ切削カッタ情報</summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct MAZ_TD_THREAD
		{
			/// <summary>共通旋削工具情報</summary>
			public MAZ_TD_TURNING_COMMON td_turning_common;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
			public string dummy1;
			/// <summary>把握幅１[0.001mm]</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 holdwidth1;
			/// <summary>把握幅２[0.001mm]</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 holdwidth2;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
			public string dummy2;
			/// <summary>溝切り幅[0.001mm]</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 twidth;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
			public string dummy3;
		}

		/// <summary>共通旋削工具情報</summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct MAZ_TD_TURNING_COMMON
		{
			/// <summary>角度</summary>
			public Int16 angle;
			/// <summary>インデックス選択</summary>
			public byte index_select;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
			public string dummy1;
			/// <summary>
			/// easycompX sits at offset 4 of the 64-byte turning header, right after angle (2
			/// bytes), index_select and a 1-byte filler. The six Int32 values run X, Z, Y twice,
			/// the same axis order as the wear fields of MAZ_TD_COMMON. Indexing them as X, Y, Z
			/// would swap the last two.
			/// </summary>
			public Int32 easycompX;
			/// <summary>
			/// easycompZ is at offset 8, second in the X, Z, Y order.
			/// </summary>
			public Int32 easycompZ;
			/// <summary>
			/// easycompY is at offset 12 and completes the first triple.
			/// </summary>
			public Int32 easycompY;
			/// <summary>
			/// conscompX is at offset 16 and starts the second triple, which follows the same X, Z,
			/// Y order.
			/// </summary>
			public Int32 conscompX;
			/// <summary>
			/// conscompZ is at offset 20.
			/// </summary>
			public Int32 conscompZ;
			/// <summary>
			/// conscompY is at offset 24, the last decoded header field. The 36-byte filler from 28
			/// to 63 brings the header to 64 bytes, the same as the milling header, so both view
			/// families start their own fields at offset 64.
			/// </summary>
			public Int32 conscompY;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 36)]
			public string dummy2;
		}

		/// <summary>刃具情報ファイル</summary>
		[StructLayout(LayoutKind.Explicit)]
		public struct MAZ_TFILE
		{
			/// <summary>エンドミル</summary>
			[FieldOffset(0)]
			public MAZ_TF_EM em;
			/// <summary>フェースカッタ</summary>
			[FieldOffset(0)]
			public MAZ_TF_FM fm;
			/// <summary>チャンファーカッタ</summary>
			[FieldOffset(0)]
			public MAZ_TF_CM cm;
			/// <summary>バレルエンドミル</summary>
			[FieldOffset(0)]
			public MAZ_TF_BM bm;
		}

		/// <summary>刃具情報ファイル情報</summary>
		public struct MAZ_TFILE_INFO
		{
			/// <summary>最大数</summary>
			public UInt16 max;
			/// <summary>総数</summary>
			public UInt16 total;
			/// <summary>
			/// em_num is the third UInt16, at offset 4 after max and total. The four counts follow
			/// the same order as the em, fm, cm and bm members of MAZ_TFILE.
			/// </summary>
			public UInt16 em_num;
			/// <summary>
			/// fm_num is at offset 6.
			/// </summary>
			public UInt16 fm_num;
			/// <summary>
			/// cm_num is at offset 8.
			/// </summary>
			public UInt16 cm_num;
			/// <summary>
			/// bm_num is at offset 10. The two-element filler then fills 12 to 15, so
			/// MazGetToolFileInfo writes a 16-byte struct.
			/// </summary>
			public UInt16 bm_num;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
			public UInt16[] dummy;
		}

		/// <summary>刃具情報ファイル（バレルエンドミル）</summary>
		public struct MAZ_TF_BM
		{
			/// <summary>
			/// Offset 0 of a 28-byte record. tname, suf, sufatr, nom, mtr and the 3-byte filler
			/// occupy bytes 0 to 19 in all four tool file records, so these leading fields read the
			/// same whichever MAZ_TFILE member is used. tname is a UInt16, like the tname argument
			/// of MazGetRangedToolFile.
			/// </summary>
			public UInt16 tname;
			/// <summary>
			/// suf is at offset 2, directly after the 2-byte tname, with no padding.
			/// </summary>
			public byte suf;
			/// <summary>
			/// sufatr is at offset 3 and completes the first 4 bytes, so nom starts aligned.
			/// </summary>
			public byte sufatr;
			/// <summary>
			/// nom is at offset 4 and is four-byte aligned, so the default sequential layout adds
			/// no hidden padding before it.
			/// </summary>
			public Int32 nom;
			/// <summary>
			/// mtr takes 9 ANSI bytes at offset 8. ByValTStr reserves one byte for the terminator,
			/// so at most 8 characters survive, the same 9-plus-3 shape as MTR_NAME. The 3-byte
			/// filler moves the next field to 20.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
			public string mtr;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
			public string dummy1;
			/// <summary>
			/// cutdepth is at offset 20, the same slot as in MAZ_TF_EM and MAZ_TF_FM; MAZ_TF_CM
			/// keeps minimumdia there instead.
			/// </summary>
			public Int32 cutdepth;
			/// <summary>
			/// teeth is one byte at offset 24, so counts above 255 cannot be stored. The 3-byte
			/// filler pads the record to 28 bytes, a multiple of its 4-byte alignment.
			/// </summary>
			public byte teeth;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
			public string dummy2;
		}

		/// <summary>刃具情報ファイル（チャンファーカッタ）</summary>
		public struct MAZ_TF_CM
		{
			/// <summary>
			/// Offset 0 of the 32-byte chamfer record. Together with MAZ_TF_FM it is the largest of
			/// the four, so 32 bytes is the size of the MAZ_TFILE union and the stride of arrays
			/// passed to MazGetRangedToolFile and MazSetRangedToolFile.
			/// </summary>
			public UInt16 tname;
			/// <summary>
			/// suf is at offset 2, as in the other tool file records.
			/// </summary>
			public byte suf;
			/// <summary>
			/// sufatr is at offset 3.
			/// </summary>
			public byte sufatr;
			/// <summary>
			/// nom takes bytes 4 to 7.
			/// </summary>
			public Int32 nom;
			/// <summary>
			/// mtr takes bytes 8 to 16, and its filler takes 17 to 19.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
			public string mtr;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
			public string dummy1;
			/// <summary>
			/// minimumdia takes offset 20, the slot where the end mill, face mill and barrel
			/// records keep cutdepth. Reading a chamfer entry through em or fm therefore reports
			/// the minimum diameter as a cut depth.
			/// </summary>
			public Int32 minimumdia;
			/// <summary>
			/// teeth is at offset 24, the only field after the shared header with the same position
			/// and type in all four records.
			/// </summary>
			public byte teeth;
			/// <summary>
			/// rcflg uses byte 25, which the other three records leave as filler. Reading a chamfer
			/// entry through another member turns this flag into part of a dummy string.
			/// </summary>
			public byte rcflg;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
			public string dummy2;
			/// <summary>
			/// chamferangle is at offset 28, the slot MAZ_TF_FM uses for cutang. The record ends at
			/// 32 bytes with no trailing padding.
			/// </summary>
			public Int32 chamferangle;
		}

		/// <summary>刃具情報ファイル（エンドミル）</summary>
		public struct MAZ_TF_EM
		{
			/// <summary>
			/// Offset 0 of a 28-byte record laid out field for field like MAZ_TF_BM, so the em and
			/// bm views of one MAZ_TFILE entry return identical values.
			/// </summary>
			public UInt16 tname;
			/// <summary>
			/// suf is at offset 2.
			/// </summary>
			public byte suf;
			/// <summary>
			/// sufatr is at offset 3.
			/// </summary>
			public byte sufatr;
			/// <summary>
			/// nom is at offset 4.
			/// </summary>
			public Int32 nom;
			/// <summary>
			/// mtr is at bytes 8 to 16. A longer managed string is cut to 8 characters when it is
			/// marshaled into the native record.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
			public string mtr;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
			public string dummy1;
			/// <summary>
			/// cutdepth is at offset 20. In the 136-byte td_endmill view the same quantity sits at
			/// offset 92, so the two record kinds are not interchangeable.
			/// </summary>
			public Int32 cutdepth;
			/// <summary>
			/// teeth is a byte at offset 24, whereas td_endmill keeps teeth as an Int32. Values
			/// above 255 fit only in the latter.
			/// </summary>
			public byte teeth;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
			public string dummy2;
		}

		/// <summary>刃具情報ファイル（フェースカッタ）</summary>
		public struct MAZ_TF_FM
		{
			/// <summary>
			/// Offset 0 of a 32-byte record. Its first 28 bytes match MAZ_TF_EM, with cutang
			/// appended at 28.
			/// </summary>
			public UInt16 tname;
			/// <summary>
			/// suf is at offset 2.
			/// </summary>
			public byte suf;
			/// <summary>
			/// sufatr is at offset 3.
			/// </summary>
			public byte sufatr;
			/// <summary>
			/// nom is at offset 4.
			/// </summary>
			public Int32 nom;
			/// <summary>
			/// mtr is at offset 8, with its filler at 17 to 19.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
			public string mtr;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
			public string dummy1;
			/// <summary>
			/// cutdepth is at offset 20.
			/// </summary>
			public Int32 cutdepth;
			/// <summary>
			/// teeth is at 24, with filler bytes at 25 to 27.
			/// </summary>
			public byte teeth;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
			public string dummy2;
			/// <summary>
			/// cutang is at 28 and shares bytes with chamferangle of MAZ_TF_CM. An em or bm view of
			/// a face mill entry stops at byte 28 and never sees this angle.
			/// </summary>
			public Int32 cutang;
		}

		/// <summary>刃具ライフ情報構造体</summary>
		public struct MAZ_TLIFE
		{
			/// <summary>刃具基本情報</summary>
			public MAZ_TOOLINFO info;
			/// <summary>国保オプションフラグ　未使用</summary>
			public UInt32 sts;
			/// <summary>最大ライフ</summary>
			public UInt32 lif;
			/// <summary>現在使用ライフ</summary>
			public UInt32 use;
			/// <summary>最大使用回数</summary>
			public UInt32 clif;
			/// <summary>現在の使用回数</summary>
			public UInt32 cuse;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
			public string dummy;
		}

		/// <summary>刃具ライフ情報構造体</summary>
		public struct MAZ_TLIFEALL
		{
			/// <summary>刃具ライフ情報</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
			public MAZ_TLIFE[] toolLife;
		}

		/// <summary>工具補正量構造体</summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct MAZ_TOFFCOMP
		{
			/// <summary>刃具補正種類</summary>
			public int type;
			/// <summary>形状補正量１[0.001mm or 度]×1000</summary>
			public int offset1;
			/// <summary>形状補正量２[0.001mm or 度]×1000</summary>
			public int offset2;
			/// <summary>形状補正量３[0.001mm or 度]×1000</summary>
			public int offset3;
			/// <summary>形状補正量４[0.001mm or 度]×1000</summary>
			public int offset4;
			/// <summary>形状補正量５[0.001mm or 度]×1000</summary>
			public int offset5;
			/// <summary>形状補正量６[0.001mm or 度]×1000</summary>
			public int offset6;
			/// <summary>形状補正量７[0.001mm or 度]×1000</summary>
			public int offset7;
			/// <summary>形状補正量８[0.001mm or 度]×1000</summary>
			public int offset8;
			/// <summary>形状補正量９[0.001mm or 度]×1000</summary>
			public int offset9;
		}

		/// <summary>刃具補正量情報構造体</summary>
		public struct MAZ_TOFFINFO
		{
			/// <summary>刃具補正種類</summary>
			public int type;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
			public string dummy1;
			/// <summary>現在の補正量Ｄ番号</summary>
			[MarshalAs(UnmanagedType.U2)]
			public UInt16 toffNum1;
			/// <summary>現在の補正量Ｈ番号</summary>
			[MarshalAs(UnmanagedType.U2)]
			public UInt16 toffNum2;
			/// <summary>使用刃具のＤ補正番号</summary>
			[MarshalAs(UnmanagedType.U2)]
			public UInt16 toffNum3;
			/// <summary>使用刃具のＨ補正番号</summary>
			[MarshalAs(UnmanagedType.U2)]
			public UInt16 toffNum4;
			/// <summary>国保対象番号か、1以上の時は国保システム</summary>
			[MarshalAs(UnmanagedType.I1)]
			public sbyte toffSysVar;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
			public string dummy2;
		}

		/// <summary>刃具情報構造体</summary>
		public struct MAZ_TOOLINFO
		{
			/// <summary>工具番号</summary>
			[MarshalAs(UnmanagedType.U2)]
			public UInt16 tno;
			/// <summary>サフィックス（属性）</summary>
			[MarshalAs(UnmanagedType.U1)]
			public byte suf;
			/// <summary>サフィックス（属性）</summary>
			[MarshalAs(UnmanagedType.U1)]
			public byte sufatr;
			/// <summary>サフィックス</summary>
			[MarshalAs(UnmanagedType.U1)]
			public byte name;
			/// <summary>パート</summary>
			[MarshalAs(UnmanagedType.U1)]
			public byte part;
			/// <summary>刃具情状態</summary>
			[MarshalAs(UnmanagedType.U1)]
			public byte sts;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
			public string dummy;
			/// <summary>呼び径[0.1mm]</summary>
			[MarshalAs(UnmanagedType.I4)]
			public Int32 yob;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
			public string dummy2;
		}

		/// <summary>
		/// Four consecutive UInt16 values with no filler, 8 bytes at offsets 0, 2, 4 and 6.
		/// MazGetClientVer and MazGetServerVer each fill one by ref, so the two can be compared
		/// field by field, with each part ranging from 0 to 65535. Ordering two versions means
		/// comparing majorver first, then minorver, releasever and buildver.
		/// </summary>
		public struct MAZ_VERINFO
		{
			/// <summary>メジャーバージョン番号</summary>
			[MarshalAs(UnmanagedType.U2)]
			public UInt16 majorver;
			/// <summary>マイナーバージョン番号</summary>
			[MarshalAs(UnmanagedType.U2)]
			public UInt16 minorver;
			/// <summary>リリース番号</summary>
			[MarshalAs(UnmanagedType.U2)]
			public UInt16 releasever;
			/// <summary>ビルド番号</summary>
			[MarshalAs(UnmanagedType.U2)]
			public UInt16 buildver;
		}

		/// <summary>工程情報構造体</summary>
		[StructLayout(LayoutKind.Sequential, Pack = 4)]
		public struct MAZ_WNOTIME
		{
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.I1)]
			public sbyte dataver;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
			public string dummy1;
			/// <summary>ワーク工程名称</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
			public string wno;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
			public string dummy2;
			/// <summary>運転開始日時</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
			public Int16[] starttime;
			/// <summary>運転時間[ｍｓｅｃ]</summary>
			[MarshalAs(UnmanagedType.U4)]
			public UInt32 wnotime;
			/// <summary>G00時刻[ｍｓｅｃ]</summary>
			[MarshalAs(UnmanagedType.U4)]
			public UInt32 g0time;
			/// <summary>G01時刻[ｍｓｅｃ]</summary>
			[MarshalAs(UnmanagedType.U4)]
			public UInt32 g1time;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
			public Int32[] dummy3;
		}

		/// <summary>工程情報構造体</summary>
		public struct MAZ_WNOTIME_ALL
		{
			/// <summary>工程情報</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
			public MAZ_WNOTIME[] one_progtime;
		}

		/// <summary>ワークオフセット情報構造体</summary>
		public struct MAZ_WOFS_DATA
		{
			/// <summary>データ有効状態</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
			public byte[] status;
			/// <summary>ワークオフセット値[0.001mm or 0.001度に現在単位を変換した値]</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
			public Int32[] data;
		}

		/// <summary>現在のワークオフセット情報構造体</summary>
		public struct MAZ_WOFS_INFO
		{
			/// <summary>現在の座標系タイプ</summary>
			[MarshalAs(UnmanagedType.I1)]
			public sbyte wofsType;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
			public string dummy1;
			/// <summary>現在の座標系番号</summary>
			[MarshalAs(UnmanagedType.I2)]
			public Int16 wofsNum;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
			public string dummy2;
		}

		/// <summary>ワークパレット補正情報</summary>
		public struct MAZ_WPEC
		{
			/// <summary>補正値</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
			public Int32[] data;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
			public byte[] name;
		}

		/// <summary>ワークパレット位置合わせ補正情報構造体(ワークパレット補正での警告、Vブロック型を使用時等にのみ使用、通常使用しない)</summary>
		public struct MAZ_ADD_WPC
		{
			/// <summary>状態</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
			public sbyte[] status;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
			public byte[] axisname;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
			public Int32[] data;
		}

		/// <summary>累積時間情報構造体</summary>
		public struct MAZ_ACCUM_TIME
		{
			/// <summary>電源ON時間</summary>
			public MAZ_NCTIME power_on;
			/// <summary>自動運転時間</summary>
			public MAZ_NCTIME auto_ope;
			/// <summary>自動切削時間</summary>
			public MAZ_NCTIME auto_cut;
			/// <summary>合計切削時間</summary>
			public MAZ_NCTIME total_cut;
			/// <summary>合計時間</summary>
			public MAZ_NCTIME total_time;
		}

		/// <summary>アラーム情報構造体</summary>
		public struct MAZ_ALARM
		{
			/// <summary>アラーム番号</summary>
			public Int16 eno;
			/// <summary>状態</summary>
			public byte sts;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)]
			public string dummy;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string pa1;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
			public string pa2;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
			public string pa3;
			/// <summary>月</summary>
			public byte mon;
			/// <summary>日</summary>
			public byte day;
			/// <summary>時</summary>
			public byte hor;
			/// <summary>分</summary>
			public byte min;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
			public string dummy2;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string extmes;
			/// <summary>ヘッド</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
			public string head;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
			public string dummy3;
			/// <summary>メッセージ</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
			public string message;
		}

		/// <summary>アラーム情報構造体</summary>
		public struct MAZ_ALARMALL
		{
			/// <summary>アラーム情報</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 24)]
			public MAZ_ALARM[] alarm;
		}

		/// <summary>アラーム履歴構造体</summary>
		public struct MAZ_ALARMHIS
		{
			/// <summary>アラーム履歴</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 72)]
			public MAZ_ALARM[] alahis;
		}

		/// <summary>送り軸負荷構造体</summary>
		public struct MAZ_AXISLOAD
		{
			/// <summary>状態</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
			public sbyte[] status;
			/// <summary>負荷</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
			public ushort[] data;
		}

		#endregion

		/// <summary>スイング式ファンクション情報構造体</summary>
		public struct CUT_TUR
		{
			/// <summary>スイングカートリッジ補正情報</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 26)]
			public CUT_T_UNIT[] unit;
			/// <summary>設定された刃先位置用コード</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
			public CUT_T_PT[] wpt;
			/// <summary>切削に使用される刃先位置用コード</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
			public CUT_T_PT[] tpt;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
			public string dummy;
		}

		/// <summary>スイング式切削条件</summary>
		public struct CUT_T_PT
		{
			/// <summary>スイング式：送り速度[minmm]</summary>
			[MarshalAs(UnmanagedType.U2)]
			public UInt16 r_spd_p;
			/// <summary>スイング式：送り速度[rev/mm]/[dmmrev]</summary>
			[MarshalAs(UnmanagedType.U2)]
			public UInt16 f_spd_p;
			/// <summary>スイング式：送り速度[minmm]</summary>
			[MarshalAs(UnmanagedType.U2)]
			public UInt16 r_feed_p;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.U2)]
			public UInt16 r_depth_p;
		}

		/// <summary>スイング式切削補正情報</summary>
		public struct CUT_T_UNIT
		{
			/// <summary>スイング式主軸回転数[rpm]（範囲：9-9999）</summary>
			[MarshalAs(UnmanagedType.U2)]
			public UInt16 r_spd;
			/// <summary>スイング式切削速度[dmmrev]（範囲：０．１－９９９．９）</summary>
			[MarshalAs(UnmanagedType.U2)]
			public UInt16 f_spd;
			/// <summary>スイング式送り速度[0.001mm/min]（範囲：１－２０，０００）</summary>
			[MarshalAs(UnmanagedType.U4)]
			public UInt32 r_feed;
			/// <summary>スイング式最大切込み量[0.001mm]（範囲：検出レンジ＋１－５００）</summary>
			[MarshalAs(UnmanagedType.U4)]	
			public UInt32 r_depth;
		}

		/// <summary>カッタ別工具情報</summary>
		public struct CUT_MIL
		{
			/// <summary>カッタ別工具情報</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
			public ONE_CUT_M[] tool;
		}

		/// <summary>材質No別工具情報・材質番号</summary>
		public struct CUT_MTR
		{
			/// <summary>ワーク材質</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
			public MTR_NAME[] work;
			/// <summary>回転工具用材質</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 96)]
			public MTR_NAME[] mil;
			/// <summary>カッタ刃具用材質</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
			public MTR_NAME[] tur;
		}

		/// <summary>マテリアル情報設定・工具情報構造体</summary>
		public struct CUT_M_DATA
		{
			/// <summary>主軸最大切削速度[minmm]上限20000</summary>
			[MarshalAs(UnmanagedType.U2)]
			public UInt16 c_sp;
			/// <summary>最大切込み量[0.001mm]</summary>
			[MarshalAs(UnmanagedType.U2)]
			public UInt16 dummy;
			/// <summary>送り速度上限[0.001mm/min]</summary>
			[MarshalAs(UnmanagedType.U4)]
			public UInt32 fr;
		}
		
		/// <summary>材質No情報構造体</summary>
		public struct MTR_NAME
		{
			/// <summary>材質名称アルファベット大文字（10文字）</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
			public string mtr;
			/// <summary>アライメント合わせ用</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
			public string dmy;
		}
		/// <summary>工具情報構造体</summary>
		public struct ONE_CUT_M
		{
			/// <summary>材質情報</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
			public CUT_M_DATA[] data;
		}

		/// <summary>MTConnect共通軸情報</summary>
		public struct MTC_AXIS_INFO
		{
			/// <summary>合成送り速度情報</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
			public MTC_COMP_FEED_INFO[] composited_feedrate;
			/// <summary>軸情報</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
			public MTC_ONE_AXIS_INFO[] axis;
			/// <summary>[予約]</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
			public MTC_ONE_AXIS_INFO[] reserved;
		}

		/// <summary>MTConnect合成送り速度情報</summary>
		public struct MTC_COMP_FEED_INFO
		{
			/// <summary>情報状態</summary>
			public byte sts;
			/// <summary>ダミー</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
			public string dummy;
			/// <summary>合成送り速度</summary>
			public double feed;
		}
		/// <summary>MTConnect軸情報</summary>
		public struct MTC_ONE_AXIS_INFO
		{
			/// <summary>情報状態</summary>
			public byte sts;
			/// <summary>ダミー</summary>
			public sbyte dummy;
			/// <summary>軸名称</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
			public string axis_name;
			/// <summary>ダミー</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
			public string dummy1;
			/// <summary>現在位置</summary>
			public double pos;
			/// <summary>機械位置</summary>
			public double mc_pos;
			/// <summary>負荷電流値</summary>
			public double load;
			/// <summary>実送り速度</summary>
			public double feed;
			/// <summary>[予約]</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 17)]
			public double[] dummy2;
		}

		/// <summary>MTConnect工程情報</summary>
		public struct MTC_ONE_PROGRAM_INFO
		{
			/// <summary>情報状態</summary>
			public byte sts;
			/// <summary>ダミー</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
			public string dummy;
			/// <summary>ワーク工程番号</summary>
			public Int32 wno;
			/// <summary>サブ工程番号</summary>
			public Int32 subwno;
			/// <summary>ブロック番号</summary>
			public Int32 blockno;
			/// <summary>シーケンス番号</summary>
			public Int32 seqno;
			/// <summary>ワーク個数</summary>
			public Int32 unitno;
			/// <summary>ワーク工程名称</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
			public string wno_string;
			/// <summary>サブ工程名称</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
			public string subwno_string;
			/// <summary>ワーク工程コメント</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 49)]
			public string wno_comment;
			/// <summary>サブ工程コメント</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 49)]
			public string subwno_comment;
			/// <summary>[予約]</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 44)]
			public string dummy3;
		}

		/// <summary>MTConnect運転状態情報</summary>
		public struct MTC_ONE_RUNNING_INFO
		{
			/// <summary>情報状態</summary>
			public byte sts;
			/// <summary>ダミー</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
			public string dummy;
			/// <summary>運転モード</summary>
			public Int16 ncmode;
			/// <summary>運転状態</summary>
			public Int16 ncsts;
			/// <summary>工具番号</summary>
			public Int16 tno;
			/// <summary>サフィックス</summary>
			public sbyte suffix;
			/// <summary>サフィックス属性</summary>
			public sbyte sufattr;
			/// <summary>工具形状A</summary>
			public Int16 figA;
			/// <summary>工具形状B</summary>
			public Int16 figB;
			/// <summary>呼び</summary>
			public Int32 nom;
			/// <summary>群番号</summary>
			public Int32 gno;
			/// <summary>切削速度オーバライド</summary>
			public UInt16 sp_override;
			/// <summary>送り速度オーバライド</summary>
			public Int16 ax_override;
			/// <summary>早送り速度オーバライド</summary>
			public Int16 rpid_override;
			/// <summary>アラーム番号</summary>
			public Int16 almno;
			/// <summary>アラーム文字色</summary>
			public Int32 alm_fore_color;
			/// <summary>アラーム背景色</summary>
			public Int32 alm_back_color;
			/// <summary>生産数</summary>
			public Int16 prtcnt;
			/// <summary>最大生産数</summary>
			public Int16 prtcnt_clamp;
			/// <summary>自動運転時間</summary>
			public Int32 autotim;
			/// <summary>切削時間</summary>
			public Int32 cuttim;
			/// <summary>電源ON時間</summary>
			public Int32 totaltim;
			/// <summary>[予約]</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 112)]
			public string dummy3;
		}

		/// <summary>MTConnect主軸情報</summary>
		public struct MTC_ONE_SPINDLE_INFO
		{
			/// <summary>情報状態</summary>
			public byte sts;
			/// <summary>主軸種類</summary>
			public byte type;
			/// <summary>ダミー</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
			public string dummy;
			/// <summary>主軸回転数</summary>
			public double rot;
			/// <summary>負荷電流値</summary>
			public double load;
			/// <summary>主軸温度</summary>
			public double temp;
			/// <summary>[予約]</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 17)]
			public double[] dummy2;
		}

		/// <summary>MTCONNECT工程情報</summary>
		public struct MTC_PROGRAM_INFO
		{
			/// <summary>工程情報</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
			public MTC_ONE_PROGRAM_INFO[] prog_info;
			/// <summary>[予約]</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
			public MTC_ONE_PROGRAM_INFO[] dummy;
		}

		/// <summary>MTCONNECT運転状態情報</summary>
		public struct MTC_RUNNING_INFO
		{
			/// <summary>運転状態情報</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
			public MTC_ONE_RUNNING_INFO[] run_info;
			/// <summary>[予約]</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
			public MTC_ONE_RUNNING_INFO[] dummy;
		}

		/// <summary>MTCONNECT主軸情報</summary>
		public struct MTC_SPINDLE_INFO
		{
			/// <summary>主軸情報</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
			public MTC_ONE_SPINDLE_INFO[] sp_info;
			/// <summary>[予約]</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
			public MTC_ONE_SPINDLE_INFO[] dummy;
		}

		#region 定数
		/// <summary>
		/// 軸数最大８
		/// </summary>
		public const Int16 MAZ_ADWPC_AXISMAX = 8;


		/// <summary>
		/// 軸数最大１６
		/// </summary>
		public const Int16 MAZ_AXISMAX = 16;
		/// <summary>最大１／１２０起動用</summary>
		public const Int16 MAZ_TOOLMAX = 20;
		/// <summary>最大２４種（ワーニング・アラーム）</summary>
		public const Int16 MAZ_ALMMAX = 24;
		/// <summary>アラーム履歴最大７２（ワーニング・アラーム）</summary>
		public const Int16 MAZ_ALMHISMAX = 72;
		/// <summary>S1～S4までの循環を最大値</summary>
		public const Int16 MAZ_SYSMAX = 4;
		/// <summary>工程データの次に保持可能なブロック数</summary>
		public const Int16 MAZ_WNOTIME_MAX = 16;
		#endregion
		#region  普通接続



		/// <summary>
		/// 指定したＭＴＣで使用するための初期処理。あとの関数のハンドルNo。
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="ipaddress"></param>
		/// <param name="port"></param>
		/// <param name="timeout"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazConnect(ref UInt16 hndl, string ipaddress, UInt16 port, UInt16 timeout);

		/// <summary>
		/// クライアントの認証処理ができるバージョンの接続用API
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="ipaddress"></param>
		/// <param name="port"></param>
		/// <param name="timeout"></param>
		/// <param name="certify"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern int MazConnect_s(ref UInt16 hndl, string ipaddress, UInt16 port, UInt16 timeout, MAZ_CERTIFY certify);
		
		/// <summary>
		/// 指定したＭＴＣの使用を終了。あとの関数のハンドルNo。
		/// </summary>
		/// <param name="hndl"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazDisconnect(UInt16 hndl);

		/// <summary>
		/// 指定した機械のタイムアウト値を再設定する関数
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="timeout"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazSetTimeout(UInt16 hndl, UInt16 timeout);


		/// <summary>
		/// 機械の軸名称を取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="alldata"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetAxisName(UInt16 hndl, ref MAZ_AXISNAME alldata);
		/// <summary>
		/// NCのユニット番号を取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="num"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetMachineUnit(UInt16 hndl, ref Int16 num);
		/// <summary>
		///  現在位置を取る
		/// </summary>
		/// <param name="hdnl"></param>
		/// <param name="alldata"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetCurrentPos(UInt16 hdnl, ref MAZ_NCPOS alldata);
		/// <summary>
		///  移動量を取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="alldata"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetRemain(UInt16 hndl, ref MAZ_NCPOS alldata);
		/// <summary>
		/// 機械位置を取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="alldata"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetMachinePos(UInt16 hndl, ref MAZ_NCPOS alldata);
		/// <summary>
		/// 位置情報を取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="alldata"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetPositionInfo(UInt16 hndl, ref MAZ_POSITION_INFO alldata);
		/// <summary>
		/// 運転モードを取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="head"></param>
		/// <param name="num"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetRunMode(UInt16 hndl, UInt16 head, ref Int16 num);
		/// <summary>
		/// 現在実行中の加工プログラムを返す
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="head"></param>
		/// <param name="pro"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetMainPro(UInt16 hndl, UInt16 head, ref MAZ_PROINFO pro);
		/// <summary>
		/// 現在書き込んである加工プログラムの番号(文字）を数値に変換しメインの加工プログラム番号を設定する。
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="head"></param>
		/// <param name="wno"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazSetMainPro(UInt16 hndl, UInt16 head, string wno);
		/// <summary>
		/// 実行中(サブ）プログラムを取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="head"></param>
		/// <param name="pro"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetRunningPro(UInt16 hndl, UInt16 head, ref MAZ_PROINFO pro);
		/// <summary>
		/// 実行中(サブ）プログラムを取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="head"></param>
		/// <param name="pro"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetRunningPro2(UInt16 hndl, UInt16 head, ref MAZ_PROINFO2 pro);
		/// <summary>
		/// 主軸負荷（0～120まで）を取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="spindle"></param>
		/// <param name="data"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetSpindleLoad(UInt16 hndl, UInt16 spindle, ref UInt16 data);
		/// <summary>
		/// 送り軸負荷（0～120まで））を取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="alldata"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetAxisLoad(UInt16 hndl, ref MAZ_AXISLOAD alldata);
		/// <summary>
		/// 主軸の指令回転数を取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="head"></param>
		/// <param name="data"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetOrderSpindleRev(UInt16 hndl, UInt16 head, ref Int32 data);
		/// <summary>
		/// 主軸の現在値を取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="spindle"></param>
		/// <param name="data"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetCurrentSpindleRev(UInt16 hndl, UInt16 spindle, ref Int32 data);
		/// <summary>
		/// 送りの現在値を取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="head"></param>
		/// <param name="data"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetFeed(UInt16 hndl, UInt16 head, ref MAZ_FEED data);
		/// <summary>
		/// 送りオーバライドの値を取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="head"></param>
		/// <param name="data"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetFeedOverRide(UInt16 hndl, UInt16 head, ref UInt16 data);
		/// <summary>
		/// 早送りオーバライドの値を取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="head"></param>
		/// <param name="data"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetRapidOverRide(UInt16 hndl, UInt16 head, ref UInt16 data);
		/// <summary>
		/// 主軸オーバライドの値を取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="spindle"></param>
		/// <param name="data"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetSpindleOverRide(UInt16 hndl, UInt16 spindle, ref UInt16 data);
		/// <summary>
		/// 現在の刃具番号を取る。現在装着されている工具を返す。例：Ｔ１の値を返す。
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="head"></param>
		/// <param name="tool"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetCurrentTool(UInt16 hndl, UInt16 head, ref MAZ_TOOLINFO tool);
		/// <summary>
		/// 加工個数を取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="head"></param>
		/// <param name="num"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetPartsCount(UInt16 hndl, UInt16 head, ref Int32 num);
		/// <summary>
		/// NC実行状態
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="head"></param>
		/// <param name="num"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetRunningSts(UInt16 hndl, UInt16 head, ref Int16 num);
		/// <summary>
		/// 加工プログラム編集完了計測時間を取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="head"></param>
		/// <param name="data"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetProTime(UInt16 hndl, UInt16 head, ref MAZ_WNOTIME_ALL data);
		/// <summary>
		/// 現在の状態を取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="head"></param>
		/// <param name="modal"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetModal(UInt16 hndl, UInt16 head, ref MAZ_MODAL_INFO modal);
		/// <summary>
		/// 実行中の刃具補正値の番号を取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="head"></param>
		/// <param name="data"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetCurToolOffsetNum(UInt16 hndl, UInt16 head, ref MAZ_CURTOFFSETNUM data);
		/// <summary>
		/// 加工プログラム受信する(ＰＣ～ＭＴＣ）
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="wno"></param>
		/// <param name="dir"></param>
		/// <param name="overwrite"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazReceiveProgram(UInt16 hndl, string wno, string dir, short overwrite);
		/// <summary>
		/// 加工プログラム受信する(ＰＣ～ＭＴＣ）
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="wno"></param>
		/// <param name="dir"></param>
		/// <param name="overwrite"></param>
		/// <param name="area"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazReceiveProgram2(UInt16 hndl, string wno, string dir, short overwrite, short area);
		/// <summary>
		/// 加工プログラム送信する(ＭＴＣ～ＰＣ）
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="wno"></param>
		/// <param name="dir"></param>
		/// <param name="overwrite"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazSendProgram(UInt16 hndl, string wno, string dir, short overwrite);
		/// <summary>
		/// 加工プログラム送信する(ＭＴＣ～ＰＣ）
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="wno"></param>
		/// <param name="dir"></param>
		/// <param name="overwrite"></param>
		/// <param name="area"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazSendProgram2(UInt16 hndl, string wno, string dir, short overwrite, short area);
		/// <summary>
		/// 指定した加工プログラムの検索する負荷計測
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="wno"></param>
		/// <param name="result"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazSearchProgram(UInt16 hndl, string wno, ref byte result);
		/// <summary>
		/// 指定した加工プログラムの検索する
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="wno"></param>
		/// <param name="area"></param>
		/// <param name="result"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazSearchProgram2(UInt16 hndl, string wno, Int16 area, ref byte result);
		/// <summary>
		/// 指定した加工プログラムのを削除する
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="wno"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazDeleteProgram(UInt16 hndl, string wno);
		/// <summary>
		/// 指定した加工プログラムのを削除する
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="wno"></param>
		/// <param name="area"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazDeleteProgram2(UInt16 hndl, string wno, Int16 area);
		/// <summary>
		/// ＮＣファイルのすべて（master.dir以外）を削除する
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="area"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazDeleteAllProgram(UInt16 hndl, Int16 area);
		/// <summary>
		/// NC上での加工プログラム数、登録可能最大プログラム数を取得する
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="dirInfo"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetProgramDirInfo(UInt16 hndl, ref MAZ_PRODIR_INFO dirInfo);
		/// <summary>
		/// NC上の加工プログラム情報を取得する
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="proNum"></param>
		/// <param name="proFile"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetProgramFileList(UInt16 hndl, UInt32 proNum, [Out] MAZ_PROFILE_INFO[] proFile);
		/// <summary>
		///  加工プログラム名（ワーク工程名）を設定する
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="wno"></param>
		/// <param name="area"></param>
		/// <param name="name"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazSetProgramName(UInt16 hndl, string wno, Int16 area, string name);
		/// <summary>
		/// NC上での加工プログラム数、登録可能最大プログラム数を取得する
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="area"></param>
		/// <param name="dirInfo"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetProgramDirInfo2(UInt16 hndl, Int16 area, ref MAZ_PRODIR_INFO dirInfo);
		/// <summary>
		/// NC上の加工プログラム情報を取得する
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="proNum"></param>
		/// <param name="area"></param>
		/// <param name="proFile"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetProgramFileList2(UInt16 hndl, UInt32 proNum, Int16 area, [Out] MAZ_PROFILE_INFO[] proFile);
		/// <summary>
		/// マガジン撒不4刃具数を取る。実際に登録されている刃具の数を返す。最大数は下記MAZ_TOOLMAX（２０以上数値には対応していない）で定義されている。
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="head"></param>
		/// <param name="num"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetMagazineToolNum(UInt16 hndl, UInt16 head, ref Int32 num);
		/// <summary>
		/// 刃具ライフを取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="head"></param>
		/// <param name="tno"></param>
		/// <param name="data"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetToolLife(UInt16 hndl, UInt16 head, Int16 tno, ref MAZ_TLIFEALL data);
		/// <summary>
		/// 刃具番号（ＴＮＯ)を取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="head"></param>
		/// <param name="tno"></param>
		/// <param name="data"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetToolDataComp(UInt16 hndl, UInt16 head, Int16 tno, ref MAZ_TDCOMPALL data);
		/// <summary>
		/// 刃具補正（オフセットコンペ）を取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="head"></param>
		/// <param name="compno"></param>
		/// <param name="data"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetToolOffsetComp(UInt16 hndl, UInt16 head, Int16 compno, ref MAZ_TOFFCOMP data);
		/// <summary>
		/// 刃具補正（オフセットコンペ）を再設定する（複数ヘッドの時１ヘッド目のみ有効）
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="head"></param>
		/// <param name="compno"></param>
		/// <param name="data"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazSetToolOffsetComp(UInt16 hndl, UInt16 head, Int16 compno, ref MAZ_TOFFCOMP data);
		/// <summary>
		/// 指定した刃具補正情報を取得する
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="head"></param>
		/// <param name="compno"></param>
		/// <param name="num"></param>
		/// <param name="data"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetRangedToolOffsetComp(UInt16 hndl, UInt16 head, Int16 compno, Int16 num, [Out] MAZ_TOFFCOMP[] data);
		/// <summary>
		/// 指定した刃具補正情報を再設定する（複数ヘッドの時１ヘッド目のみ有効）
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="head"></param>
		/// <param name="compno"></param>
		/// <param name="num"></param>
		/// <param name="data"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazSetRangedToolOffsetComp(UInt16 hndl, UInt16 head, Int16 compno, Int16 num, [In] MAZ_TOFFCOMP[] data);
		/// <summary>
		/// 刃具補正情報をすべて削除する（全機能オプションON時）
		/// </summary>
		/// <param name="hndl"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazDeleteAllToolOffset(UInt16 hndl);
		/// <summary>
		/// 刃具補正情報を取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="info"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetToolOffsetInfo(UInt16 hndl, ref MAZ_TOFFINFO info);
		/// <summary>
		/// 登録刃具数を取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="head"></param>
		/// <param name="num"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetToolDataNum(UInt16 hndl, UInt16 head, ref Int32 num);
		/// <summary>
		/// 刃具（ＮＣ寸法）情報の削除
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="head"></param>
		/// <param name="tno"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazDeleteToolData(UInt16 hndl, UInt16 head, UInt16 tno);
		/// <summary>
		/// 刃具（ＮＣ寸法）をすべて取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="head"></param>
		/// <param name="num"></param>
		/// <param name="data"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetAllToolData(UInt16 hndl, UInt16 head, Int32 num, [Out] MAZ_TD[] data);
		/// <summary>
		/// 指定した刃具（ＮＣ寸法）情報を取得
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="head"></param>
		/// <param name="tno"></param>
		/// <param name="data"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetToolData(UInt16 hndl, UInt16 head, UInt16 tno, ref MAZ_TDALL data);
		/// <summary>
		/// 指定した刃具（ＮＣ寸法）情報を登録。
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="head"></param>
		/// <param name="tno"></param>
		/// <param name="data"></param>
		/// <param name="error"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazSetToolData(UInt16 hndl, UInt16 head, UInt16 tno, ref MAZ_TDALL data, ref MAZ_TD_ERRORALL error);
		/// <summary>
		/// 刃具情報ファイル情報を取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="info"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetToolFileInfo(UInt16 hndl, ref MAZ_TFILE_INFO info);
		/// <summary>
		/// 指定した刃具情報ファイルを取得する
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="tname"></param>
		/// <param name="num"></param>
		/// <param name="info"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetRangedToolFile(UInt16 hndl, UInt16 tname, ref UInt16 num, [Out] MAZ_TFILE[] info);
		/// <summary>
		/// 刃具情報ファイルを登録
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="tname"></param>
		/// <param name="num"></param>
		/// <param name="file"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazSetRangedToolFile(UInt16 hndl, UInt16 tname, ref UInt16 num, [In] MAZ_TFILE[] file);
		/// <summary>
		/// 刃具情報ファイルをすべて削除する
		/// </summary>
		/// <param name="hndl"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazDeleteAllToolFile(UInt16 hndl);
		/// <summary>
		/// アラーム状態を取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="alarm">アラーム情報</param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetAlarm(UInt16 hndl, ref MAZ_ALARMALL alarm);
		/// <summary>
		/// アラーム履歴を取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="alarmhis"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetAlarmHis(UInt16 hndl, ref MAZ_ALARMHIS alarmhis);
		/// <summary>
		/// メンテナンスチェックを取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="alldata"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetMainteCheck(UInt16 hndl, ref MAZ_MAINTE_CHECK alldata);
		/// <summary>
		/// NCのレジスタ値（R変数を集約した共通変数）を取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="IRegTop"></param>
		/// <param name="IRange"></param>
		/// <param name="pData"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetRangedRReg(UInt16 hndl, Int32 IRegTop, Int32 IRange, Int32[] pData);
		/// <summary>
		/// ＮＣのレジスタ値を取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="IRegTop"></param>
		/// <param name="IRange"></param>
		/// <param name="pData"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetRangedRRegister(UInt16 hndl, Int32 IRegTop, Int32 IRange, Int16[] pData);
		/// <summary>
		/// ＮＣのレジスタ値を再設定する
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="IRegTopNo"></param>
		/// <param name="IRange"></param>
		/// <param name="pData"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazSetRangedRRegisterEx(UInt16 hndl, Int32 IRegTopNo, Int32 IRange, Int16[] pData);
		/// <summary>
		/// ＮＣの読み出し専用のレジスタ値を取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="IRegTop"></param>
		/// <param name="IRange"></param>
		/// <param name="pData"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetRangedZRRegister(UInt16 hndl, Int32 IRegTop, Int32 IRange, Int16[] pData);
		/// <summary>
		/// ＮＣのＤレジスタを取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="top"></param>
		/// <param name="range"></param>
		/// <param name="data"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetRangedDRegister(UInt16 hndl, Int32 top, Int32 range, Int16[] data);
		/// <summary>
		/// ＰＬＣ各ＤＥＶと各ＤＥＶの各ビットの情報を取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="sDevID"></param>
		/// <param name="value"></param>
		/// <param name="data"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetPLCDevSignal(UInt16 hndl, Int16 sDevID, Int16 value, ref bool data);
		/// <summary>
		/// ＰＬＣ各ＤＥＶと各ＤＥＶの各ビット（最大４０ビット）の取得、
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="sDevID"></param>
		/// <param name="start"></param>
		/// <param name="num"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetRangedPLCDevSignal(UInt16 hndl, Int16 sDevID, Int32 start, Int32 num, Int16[] value);
		/// <summary>
		/// 電源を入れてからの時間を取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="time"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetNcPowerOnTime(UInt16 hndl, ref MAZ_NCONTIME time);
		/// <summary>
		/// 工程計測時間を取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="head"></param>
		/// <param name="time"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetRunningTime(UInt16 hndl, UInt16 head, ref MAZ_NCTIME time);
		/// <summary>
		/// 工程計測時間を取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="head"></param>
		/// <param name="time"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetPreparationTime(UInt16 hndl, UInt16 head, ref MAZ_NCTIME time);
		/// <summary>
		/// ４つのタイマリセットできないタイマ情報を取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="head"></param>
		/// <param name="time"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetAccumulatedTime(UInt16 hndl, UInt16 head, ref MAZ_ACCUM_TIME time);
		/// <summary>
		/// クライアントのバージョンを取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="ver"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetClientVer(UInt16 hndl, ref MAZ_VERINFO ver);
		/// <summary>
		/// サーバのバージョンを取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="ver"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetServerVer(UInt16 hndl, ref MAZ_VERINFO ver);
		/// <summary>
		/// サーバのバージョン情報（ＮＣバージョン文字列情報　ＮＣ型式　等）を取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="ver"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetNCVersionInfo(UInt16 hndl, ref MAZ_NC_VERINFO ver);
		/// <summary>
		/// ＭＴＣ軸共通情報をすべて取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="alldata"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetAxisInfo(UInt16 hndl, ref MTC_AXIS_INFO alldata);
		/// <summary>
		/// ＭＴＣ主軸共通情報をすべて取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="alldata"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetSpindleInfo(UInt16 hndl, ref MTC_SPINDLE_INFO alldata);
		/// <summary>
		/// ＭＴＣ加工機共通情報をすべて取る：工程情報
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="alldata"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetProgramInfo(UInt16 hndl, ref MTC_PROGRAM_INFO alldata);
		/// <summary>
		/// ＭＴＣ加工機共通情報をすべて取る：運転状態情報
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="alldata"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetRunningInfo(UInt16 hndl, ref MTC_RUNNING_INFO alldata);
		/// <summary>
		/// 追加座標系の最大個数を取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="num"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetAddWorkCoordSysNum(UInt16 hndl, ref Int16 num);
		/// <summary>
		/// 現在の有効ワークオフセット情報を取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="head"></param>
		/// <param name="wofsinfo"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetCurWorkCoordSys(UInt16 hndl, UInt16 head, ref MAZ_WOFS_INFO wofsinfo);
		/// <summary>
		/// ワークオフセット（基本座標系－外部Ｇ５２無し）を取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="wofsType"></param>
		/// <param name="wofsNum"></param>
		/// <param name="wofsData"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetWorkCoordSys(UInt16 hndl, sbyte wofsType, Int16 wofsNum, ref MAZ_WOFS_DATA wofsData);
		/// <summary>
		/// ワークオフセット（基本座標系－外部Ｇ５２無し）を再設定する
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="wofsType"></param>
		/// <param name="wofsNum"></param>
		/// <param name="wofsData"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazSetWorkCoordSys(UInt16 hndl, sbyte wofsType, Int16 wofsNum, ref MAZ_WOFS_DATA wofsData);
		/// <summary>
		/// ワークオフセット（基本座標系－外部Ｇ５２有り）を取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="wofsType"></param>
		/// <param name="wofsNum"></param>
		/// <param name="getNum"></param>
		/// <param name="wofsData"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetRangedWorkCoordSys(UInt16 hndl, sbyte wofsType, Int16 wofsNum, Int16 getNum, [Out] MAZ_WOFS_DATA[] wofsData);
		/// <summary>
		/// ワークオフセット（基本座標系－外部Ｇ５２有り）を再設定する
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="wofsType"></param>
		/// <param name="wofsNum"></param>
		/// <param name="setNum"></param>
		/// <param name="wofsData"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazSetRangedWorkCoordSys(UInt16 hndl, sbyte wofsType, Int16 wofsNum, Int16 setNum, [In] MAZ_WOFS_DATA[] wofsData);
		/// <summary>
		/// 割出し補正を取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="alldata"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetRotAxisComp(UInt16 hndl, ref MAZ_ROTAXISCOMP alldata);
		/// <summary>
		/// ワークパレット位置合わせ補正の値を取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="wpcno"></param>
		/// <param name="num"></param>
		/// <param name="adddata"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetRangedAddWPC(UInt16 hndl, UInt16 wpcno, UInt16 num, [Out] MAZ_ADD_WPC[] adddata);
		/// <summary>
		/// ワークパレット位置合わせ補正の値を再設定する
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="wpcno"></param>
		/// <param name="num"></param>
		/// <param name="adddata"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazSetRangedAddWPC(UInt16 hndl, UInt16 wpcno, UInt16 num, [In] MAZ_ADD_WPC[] adddata);
		/// <summary>
		/// ワークパレット補正の値を取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="wpecno"></param>
		/// <param name="num"></param>
		/// <param name="compdata"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetRangedWPEC(UInt16 hndl, UInt16 wpecno, UInt16 num, [Out] MAZ_WPEC[] compdata);
		/// <summary>
		/// ワークパレット補正の値を再設定する
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="wpecno"></param>
		/// <param name="num"></param>
		/// <param name="compdata"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazSetRangedWPEC(UInt16 hndl, UInt16 wpecno, UInt16 num, [In] MAZ_WPEC[] compdata);
		/// <summary>
		/// 共通変数種類を取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="type"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetCmnVarInfo(UInt16 hndl, ref Int16 type);
		/// <summary>
		/// 共通変数を取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="head"></param>
		/// <param name="cmnVarTop"></param>
		/// <param name="cmnVarEnd"></param>
		/// <param name="mcrData"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetRangedCmnVar(UInt16 hndl, UInt16 head, Int16 cmnVarTop, Int16 cmnVarEnd, double[] mcrData);
		/// <summary>
		///  共通変数を設定する
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="head"></param>
		/// <param name="cmnVarTop"></param>
		/// <param name="cmnVarEnd"></param>
		/// <param name="mcrData"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazSetRangedCmnVar(UInt16 hndl, UInt16 head, Int16 cmnVarTop, Int16 cmnVarEnd, double[] mcrData);
		/// <summary>
		/// 個別設定のチャック情報を取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="jawno"></param>
		/// <param name="num"></param>
		/// <param name="jawdata"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetRangedJawData(UInt16 hndl, UInt16 jawno, UInt16 num, [Out] MAZ_JAW_DATA[] jawdata);
		/// <summary>
		/// 個別設定のチャック情報を再設定する
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="jawno"></param>
		/// <param name="num"></param>
		/// <param name="jawdata"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazSetRangedJawData(UInt16 hndl, UInt16 jawno, UInt16 num, [In] MAZ_JAW_DATA[] jawdata);
		/// <summary>
		/// 特殊ファンクションの設定値を取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="id"></param>
		/// <param name="type"></param>
		/// <param name="address"></param>
		/// <param name="num"></param>
		/// <param name="param"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetRangedParam(UInt16 hndl, Int16 id, Int16 type, Int16 address, Int16 num, [Out] MAZ_PARAM[] param);
		/// <summary>
		/// 加工条件をすべて取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="data"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetAllCutCondition(UInt16 hndl, ref MAZ_CUT_CDT data);
		/// <summary>
		/// 加工条件をすべて再設定する
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="data"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazSetAllCutCondition(UInt16 hndl, ref MAZ_CUT_CDT data);
		/// <summary>
		/// 主軸アタッチメント情報を取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="attachno"></param>
		/// <param name="num"></param>
		/// <param name="param"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetRangedSpAttachPara(UInt16 hndl, UInt16 attachno, UInt16 num, [Out] MAZ_SP_ATCH_PARA[] param);
		/// <summary>
		/// 主軸アタッチメント情報を再設定する（工具情報は保存されません。）
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="attachno"></param>
		/// <param name="num"></param>
		/// <param name="param"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazSetRangedSpAttachPara(UInt16 hndl, UInt16 attachno, UInt16 num, [In] MAZ_SP_ATCH_PARA[] param);
		/// <summary>
		/// ＧＣコードの種類、型式タイプ、テーブルタイプ、粗座標系軸名称を取り、ＮＣの種類、世代を特定する。
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="type"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetMachineType(UInt16 hndl, ref MAZ_MAC_TYPE type);
		/// <summary>
		/// 指定した機械のホストが動作している機械のシリアルNoを取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="num"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetMachineSerialNum(UInt16 hndl, ref Int32 num);
		/// <summary>
		/// スキップ信号の状態を取る
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="sts"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazGetSkipSts(UInt16 hndl, ref Int32 sts);
		/// <summary>
		/// 機械メモリカード/ＵＳＢメモリ上に加工プログラムを保存する
		/// </summary>
		/// <param name="hndl"></param>
		/// <param name="target"></param>
		/// <param name="dir"></param>
		/// <param name="overwrite"></param>
		/// <returns></returns>
		[DllImport("NTIFDLL.dll")]
		public static extern short MazReceivePCFile(UInt16 hndl, string target, string dir, short overwrite);
		#endregion
	}
}
