/*
 * Rewrites a list of text lines using an ordered set of regular-expression rules held in a
 * TxConvInf. execTextConv reads the reserved LINE, DISP, CRLF and DPOSE settings, then runs one
 * pass over all input lines per list entry, or a single pass without a list. Each line goes to
 * execHeadConv, which picks the first matching rule and expands its LIST and EXTRA tokens from the
 * current pass's entry. It then either records GET values or substitutes stored VAL values before
 * replacing. The GET_INF slots are shared state: GET headers fill them and later lines in the same
 * pass read them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace CytaRio {

public partial class TxConv
{
	/// <summary>
	/// 定数宣言
	/// </summary>
	// GETしたパラメータのKEY
	private const string KEY_LINE = "LINE";
	private const string KEY_DISP = "DISP";
	private const string KEY_CRLF = "CRLF";
	private const string KEY_DPOSE = "DPOSE";
	private const string KEY_LCNT = "LOOPCNT";
	private const string KEY_LFMT = "LOOPFMT";
	private const string KEY_LFILE = "LOOPFLNM";

	// パラメータの値
	private const string VAL_ON = "ON";
	private const string VAL_OFF = "OFF";
	
	/// <summary>
	/// 変数宣言
	/// </summary>
	private int ruleMax = 100000;							     // 最大変換ループ数
	private string RULE_separate = "=";						// 分割子文字
	private string LIST_separate = ",";						// リスト用分割子文字
	private string def_val_LINE = VAL_OFF;							// 1行単位出力
	private string def_val_DISP = VAL_ON;							// 変換実行後の文字を表示する(標準出力や、DBG有効時)
	private string def_val_CRLF = VAL_ON;							// CRLFの有効化
	private string def_val_DPOSE = VAL_ON;							// 変換時の変換元行を表示

	private int iVal_LINE = -1;										// LINE($LINE)値
	private int iVal_COUNT = -1;									// COUNT($COUNT)値
	private int iVal_LOOP = -1;										// LOOP($LOOP)値
	private string sVal_SFMT = "0";									// SFMT($SFMT)値
	private string sVal_SLIST = "";									// SLIST($SLIST)値
	private int iVal_SLIST = -1;									// SLIST使用位置値
	private string sVal_DATE = "00";								// DATE($DATE)値
	private int iVal_DATE = -1;										// DATE指定値
	private int iVal_DATEBASE = -1;									// ($DATE)表示値
	private string sVal_DATEFMT = "HHmm";							// DATE改変値
	private DateTime sDateBase = DateTime.Parse("2000/01/01 00:00:00");	// デフォルト日付
	private string sdate_Hour = "H";								// 時標示

	private int iLoopBase = -1;
	private int iLoop;												// 変換ループ回数
	private string sDisp = VAL_ON;									// 画面表示可否
	private string sDpose = VAL_ON;									// 変換元表示可否

	private TxConvInf convInf;

	ArrayList txFile;
	/// <summary>
	/// Ten slots indexed by GET and VAL keys 0 to 9; a key of 10 or more aborts the conversion.
	/// </summary>
	string[] GET_INF;												// CHECK,GET用文字列保持

	/// <summary>
	/// コンストラクター
	/// </summary>
	public TxConv()
	{
		pConvInf = new TxConvInf();
	}
	
	/// <summary>
	/// 変換情報の参照/設定
	/// </summary>
	public TxConvInf pConvInf
	{
		set
		{
			convInf = value;
		}
		get
		{
			return convInf;
		}
	}

	/// <summary>
	/// 変換構造初期化
	/// </summary>
	public bool InitConvInf()
	{
		// Each call appends four entries, so calling it twice leaves duplicates; execTextConv
		// reads them in order and the last entry for each key wins.
		stTxtInit init;

		// LINE
		init.srcstr = "LINE";
		init.repstr = "OFF";
		pConvInf.addInit(init);
		def_val_LINE = init.repstr;

		// DISP
		init.srcstr = "DISP";
		init.repstr = "ON";
		pConvInf.addInit(init);
		def_val_DISP = init.repstr;

		// CRLF
		init.srcstr = "CRLF";
		init.repstr = "ON";
		pConvInf.addInit(init);
		def_val_CRLF = init.repstr;

		// DPOSE
		init.srcstr = "DPOSE";
		init.repstr = "ON";
		pConvInf.addInit(init);
		def_val_DPOSE = init.repstr;
		return true;
	}

	public bool InitConvInf(string vLine, string vDisp, string vCrlf, string vDpose)
	{
		stTxtInit init;

		// LINE
		init.srcstr = "LINE";
		init.repstr = vLine;
		pConvInf.addInit(init);
		def_val_LINE = init.repstr;

		// DISP
		init.srcstr = "DISP";
		init.repstr = vDisp;
		pConvInf.addInit(init);
		def_val_DISP = init.repstr;

		// CRLF
		init.srcstr = "CRLF";
		init.repstr = vCrlf;
		pConvInf.addInit(init);
		def_val_CRLF = init.repstr;

		// DPOSE
		init.srcstr = "DPOSE";
		init.repstr = vDpose;
		pConvInf.addInit(init);
		def_val_DPOSE = init.repstr;
		return true;
	}

	/// <summary>
	/// 文字変換ルールファイルの存在を確認
	/// </summary>
	public bool ExistsRuleFIle(string vFileName)
	{
		if (File.Exists(vFileName))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// 文字変換
	/// </summary>
	public int ConvText(List<string> vSrcStr, out List<string> vDstStr)
	{
		List<int> dmy;
		return ( execTextConv(vSrcStr, out vDstStr, out dmy) );
	}
	public int ConvTextDiff(List<string> vSrcStr, out List<string> vDstStr, out List<int> vDifLst)
	{
		return ( execTextConv(vSrcStr, out vDstStr, out vDifLst) );
	}

	/// <summary>
	/// 文字変換
	/// </summary>
	private int execTextConv(List<string> vSrcStr, out List<string> vDstStr, out List<int> vDifLst)
	{
		vDstStr = new List<string>();
		vDifLst = new List<int>();
		// Counts input lines across all passes, so with two passes over three lines the recorded
		// indices run from 0 to 5.
		int difCnt = -1;

		// 初期化情報
		// _rule情報の予約語（LINE,DISP,CRLF）より設定
		foreach (stTxtInit init in pConvInf.txtInit)
		{
			if (init.srcstr.Equals("LINE"))
			{
				def_val_LINE = init.repstr;
			}
			if (init.srcstr.Equals("DISP"))
			{
				def_val_DISP = init.repstr;
			}
			if (init.srcstr.Equals("CRLF"))
			{
				def_val_CRLF = init.repstr;
			}
			if (init.srcstr.Equals("DPOSE"))
			{
				def_val_DPOSE = init.repstr;
			}
		}

		// DISP,DPOSEの初期化
		sDisp = def_val_DISP;
		sDpose = def_val_DPOSE;

		int nNumLoop;
		int retHead;
		string dstSp;

		// The list count sets the number of passes only when txtListFnd is exactly 1; a positive
		// iVal_COUNT then replaces it, capped at ruleMax.
		if (pConvInf.txtListFnd == 1)
		{
			nNumLoop = pConvInf.getListCnt();
		}
		else
		{
			nNumLoop = 1;
		}

		// ループ指定
		if (iVal_COUNT > 0)
		{
			nNumLoop = iVal_COUNT;
			if (nNumLoop > ruleMax)
			{
				nNumLoop = ruleMax;
			}
		}

		// 指定ループ数（リスト数、無しの場合は1）分ループ
		for (iLoop = 0; iLoop < nNumLoop; iLoop++)
		{

			// GET values are cleared at the start of each pass but carry over from line to line
			// within it.
			GET_INF = new string[10];
			GET_INF[0] = "";
			GET_INF[1] = "";
			GET_INF[2] = "";
			GET_INF[3] = "";
			GET_INF[4] = "";
			GET_INF[5] = "";
			GET_INF[6] = "";
			GET_INF[7] = "";
			GET_INF[8] = "";
			GET_INF[9] = "";

			// 行数取得のための繰り返し文
			foreach (string srcStr in vSrcStr)
			{
				difCnt++;

				retHead = execHeadConv(srcStr, out dstSp);
				// A result of -2 stops the whole conversion and returns with whatever lines were
				// already added.
				if (retHead == -2)
				{
					return (-2);
				}
				else if (retHead == -1)
				{
					// An unmatched line is kept as-is unless DISP is OFF; the DPOSE state left by
					// earlier lines still decides whether it is written.
					if (sDisp.Equals(VAL_OFF))
					{
						continue;
					}
				}
				else if (retHead == 1)
				{
					// After a GET header with DPOSE ON, the header line itself is written once.
					// Later unmatched lines are then dropped until a rule converts a line and sets
					// ON again. With DPOSE OFF, the header is dropped too.
					sDpose = "OFF_NEXT";
				}
				else if (retHead == 2)
				{
					sDpose = "OFF";
				}
				else if (retHead == 0)
				{
					sDpose = "ON";
					// Only converted lines record their index in the diff list.
					vDifLst.Add(difCnt);
				}

				if (!sDpose.Equals("OFF"))
				{
					// $LINEがONでない、もしくはsdstr!=""なら
					if (!def_val_LINE.Equals(VAL_ON)
					||  !dstSp.Equals(""))
					{
						// With LINE ON, a line that converts to an empty string is left out;
						// OFF_NEXT becomes OFF only once a line is actually written.
						vDstStr.Add(dstSp);
						if (sDpose.Equals("OFF_NEXT"))
						{
							sDpose = "OFF";
						}
					}
				}
			}	// 変換文字列分ループ Wend
		}	   // 指定ランク分ループ
		return 0;
	}

	/// <summary>
	/// The first rule whose srcstr matches the line converts it. Returns -1 when no rule matches,
	/// -2 for a GET or VAL key of 10 or more, 1 (OFF_NEXT) or 2 (OFF) for a GET header by DPOSE, else 0.
	/// </summary>
	private int execHeadConv(string srcStr, out string dstSp)
	{
		string sExp;
		int rt;

		dstSp = srcStr;
		foreach (stTxtRule rule in pConvInf.txtRule)
		{
			if (!Regex.IsMatch(srcStr, rule.srcstr))
			{
				continue;
			}
			stTxtList[] cInf = pConvInf.txtList;
			// Both token expanders read the list entry for the current pass, so a rule using LIST
			// or EXTRA needs at least iLoop+1 list entries.
			sExp = preExtLIST(rule.repstr, iLoop, cInf);
			sExp = preExtEXTRA(sExp, iLoop, cInf);

			rt = execGETConv(srcStr, rule.srcstr, sExp);
			if (rt == -1)
			{
				return -2;
			}
			else if (rt == 1)
			{
				if (def_val_DPOSE.Equals(VAL_ON))
				{
					return 1;
				}
				return 2;
			}

			sExp = execVALConv(sExp);
			if (sExp == null)
			{
				return -2;
			}
			// Replace rewrites every match of the pattern in the line, and group references such
			// as $1 in the expanded text are substituted by Regex.Replace.
			dstSp = Regex.Replace(srcStr, rule.srcstr, sExp);
			return 0;
		}
		return -1;
	}

	/// <summary>
	/// ％％展開（LIST型、LIST型）
	/// </summary>
	private string preExtLIST(string srcStr, int listlp, stTxtList[] cInf)
	{
		string sExp;
		int listpos;

		// LIST%%%$LIST*%%%
		Regex reg = new Regex("(.*)(%%%)(LIST,)(\\d+)(%%%)(.*)");
		// The greedy leading group makes only the last LIST token match, and one call replaces
		// only that token. For example, text a%%%LIST,2%%%b with entry x,,y splits (empty items
		// removed) into x and y, which gives ayb. The index is 1-based.
		Match m = reg.Match(srcStr);
		if (m.Success)
		{
			listpos = int.Parse(m.Groups[4].Value);
			string liststr = cInf[listlp].liststr;
			string[] arrList = liststr.Split(new string[] { LIST_separate }
											, StringSplitOptions.RemoveEmptyEntries);

			sExp = m.Groups[1].Value + arrList[listpos - 1] + m.Groups[6].Value;
		}
		else
		{
			listpos = -1;
			sExp = srcStr;
		}
		return sExp;
	}

	/// <summary>
	/// ％％展開（EXTRA型）
	/// </summary>
	private string preExtEXTRA(string srcStr, int listlp, stTxtList[] cInf)
	{
		string sExp;
		int listpos;

		// EXTRA%%%$EXTRA*%%%
		Regex reg = new Regex("(.*)(%%%)(EXTRA,)(\\d+)(%%%)(.*)");
		// Same expansion as preExtLIST under the EXTRA keyword, reading the same comma-separated
		// entry.
		Match m = reg.Match(srcStr);
		if (m.Success)
		{
			listpos = int.Parse(m.Groups[4].Value);
			string liststr = cInf[listlp].liststr;
			string[] arrList = liststr.Split(new string[] {
											LIST_separate
											}
											, StringSplitOptions.RemoveEmptyEntries);

			sExp = m.Groups[1].Value + arrList[listpos - 1] + m.Groups[6].Value;
		}
		else
		{
			listpos = -1;
			sExp = srcStr;
		}
		return sExp;
	}


	/// <summary>
	/// 行頭の予約語取得
	/// </summary>
	private int execGETConv(string sStrSrc, string sStrDir, string sStrp)
	{
		int rt = 0;

		string sGetVal;

		// Matches a token such as %%%GET,3,$1%%% in the expanded replacement. A value not starting
		// with $ is stored literally. Otherwise the rule pattern is matched again on the source
		// line and the group chosen by getNum is stored, so pattern ^ID=(\d+) on ID=42 stores 42
		// in slot 3.
		Regex r = new Regex("(.*)(%%%)(GET,)(\\d+),([^%]+)(%%%)(.*)");
		Match m = r.Match(sStrp);
		if (m.Success)
		{
			// GETENV,LINE,$LINE

			// key
			int iGetKey = int.Parse(m.Groups[4].Value);
			// value
			sGetVal = m.Groups[5].Value;
			// key check
			if (iGetKey >= 10)
			{
				rt = -1;
				return rt;
			}
			// LINE,$SFMT, etc...
			if (!sGetVal.Substring(0, 1).Equals("$"))
			{
				GET_INF[iGetKey] = sGetVal;
			}
			else
			{
				Regex reg = new Regex(sStrDir);
				Match m2 = reg.Match(sStrSrc);
				if (m2.Success)
				{
					GET_INF[iGetKey] = m2.Groups[getNum(sGetVal)].Value;
				}
			}
			// Returning 1 marks the line as a GET header, so execHeadConv leaves it unreplaced.
			rt = 1;
		}
		else
		{
			rt = 0;
		}
		return rt;
	}

	/// <summary>
	/// Only $1 and $2 map to groups; any other $ value selects group 0, the whole match.
	/// </summary>
	private int getNum(string sGetVal)
	{
		if (sGetVal.Equals("$1"))
		{
			return 1;
		}
		else if (sGetVal.Equals("$2"))
		{
			return 2;
		}
		else
		{
			return 0;
		}
	}

	/// <summary>
	/// VALかどうか
	/// Returns null for a VAL key of 10 or more.
	/// </summary>
	private string execVALConv(string sStr)
	{
		string sDat = sStr;

		// Each round replaces the last VAL token left, so every token is resolved; with slot 3
		// holding 42, N=%%%VAL,3%%% becomes N=42.
		while (true)
		{
			int iValKey;
			Regex regv = new Regex("(.*)(%%%)(VAL,)(\\d+)(%%%)(.*)");
			Match mv = regv.Match(sDat);
			if (mv.Success)
			{
				// (VAL,3)
				iValKey = int.Parse(mv.Groups[4].Value);
				// key check
				if (iValKey >= 10)
				{
					return null;
				}
				string sValV = GET_INF[iValKey];

				sDat = mv.Groups[1].Value + sValV + mv.Groups[6].Value;
				continue;
			}
			break;
		}
		return sDat;
	}

	/// <summary>
	/// パラメータファイルの読み込み
	/// ルールファイル、$LOOPファイル
	/// </summary>
	private int _readSTDFile(string strFileName)
	{
		// Replaces txFile with the file's lines, read as Shift_JIS, and returns how many were
		// read, which is 0 for an empty file.
		txFile = new ArrayList();
		StreamReader objStrRd = new StreamReader(strFileName, Encoding.GetEncoding("Shift_jis"));
		string sVal;
		int ret = 0;

		while ((sVal = objStrRd.ReadLine()) != null)
		{
			txFile.Add(sVal);
			ret++;
		}
		objStrRd.Close();
		return ret;
	}
	
}

}
