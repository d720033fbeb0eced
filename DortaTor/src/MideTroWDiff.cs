/*
 * Wraps a native text-comparison library so managed callers can compare two lists of lines, turn
 * the comparison into formatted lines, and read or write line files. Each public operation copies
 * its List input into an object[] or object[,] and chooses the 32- or 64-bit binding by
 * IntPtr.Size. It then turns what comes back into strings with Convert.ToString. Init must run
 * before Open, because Open builds the log from the file name Init sets. Open must run before any
 * comparison or file method, since they all write to that log, and Close shuts the log.
 * MakeDiffStr also stores four line counts that the properties expose.
 */
using System;
using System.Collections.Generic;
using CytaRio;  /* 追加 */

namespace DortaTor
{
    // ----------------------------
    // 定数カプセル格納クラス
    // ----------------------------
    public class MideTroWDiff
    {
      // 差分データ種類 差分種別(差分判定：overlap)
      public const int DefDataNormal = 0;   // 変更無データ
      /// <summary>
      /// Numeric action codes; each of 0 to 3 pairs with the three-letter string below in the same
      /// order (Normal, Add, Del, Chg).
      /// </summary>
      public const int DefDataAdd = 1;   // 追加データ
      public const int DefDataDel = 2;   // 削除データ
      public const int DefDataChg = 3;   // 修正データ
      public const string DefDstrNormal = "NON";
      public const string DefDstrAdd = "ADD";
      public const string DefDstrDel = "DEL";
      public const string DefDstrChg = "CHG";

      /// <summary>
      /// Output selection codes: 0 selects all lines, 1 only differing ones, 2 to 4 a single action
      /// each, and 5 to 7 a pair of actions.
      /// </summary>
      public const int DefDifAll = 0;  /* 全データ出力 */
      public const int DefDifDif = 1;  /* 差分データ出力 */
      public const int DefDifAdd = 2;  /* 追加データ出力 */
      public const int DefDifDel = 3;  /* 削除データ出力 */
      public const int DefDifChg = 4;  /* 修正データ出力 */
      public const int DefDifAddChg = 5;  /* 追加&修正データ出力 */
      public const int DefDifDelChg = 6;  /* 削除&修正データ出力 */
      public const int DefDifAddDel = 7;  /* 追加&削除データ出力 */
      public const int DefDifNormal = 16;  /* 差分データ結合出力 */

      public const int DefOutOff = 0;  /* 出力掛け合わせ条件 OFF */
      public const int DefOutOn  = 1;  /* 出力掛け合わせ条件 ON  */

      /// <summary>
      /// Format codes for vFmt; the method comments give only 0, the one-line format, as the value
      /// in use.
      /// </summary>
      public const int DefDifFmt0 = 0;  /* 一行差分整形出力 */
      public const int DefDifFmt1 = 1;  /* １文字差分整形出力 */
      public const int DefDifFmt2 = 2;  /* 削除文字列差分整形出力 */

      /// <summary>
      /// Values for vCsvFmt: 1 asks for the [,] separator in the difference output, 0 leaves it
      /// out.
      /// </summary>
      public const int DefDifCsv0 = 0;  /* 差分区別出力[,]なし */
      public const int DefDifCsv1 = 1;  /* 差分区別出力[,]あり */

      /// <summary>
      /// Init copies this name into DBGLOGFILE, which Open then hands to LogInit.
      /// </summary>
      private const string DefLogFile = "MideTroWDiff.log";  /* ログファイル名 */

      /// <summary>
      /// Counts from the latest MakeDiffStr call; Open zeroes them, and they keep their values
      /// until the next MakeDiffStr or Open.
      /// </summary>
      private int mDifNorLine;
      private int mDifAddLine;
      private int mDifDelLine;
      private int mDifChgLine;
      /// <summary>
      /// Debug mode given to Open and passed as the first argument of every native comparison and
      /// formatting call; ReadFile and WriteFile do not pass it.
      /// </summary>
      private int DBGMODE;
      private string DBGLOGFILE;
      /// <summary>
      /// Created by Open; every comparison and file method logs through it, so calling them before
      /// Open throws NullReferenceException.
      /// </summary>
      private CytaRio.LogCtrl mlogobj;

      // ----------------------------
      // プロパティ定義
      // ----------------------------
	  /* 差分行数合計(変更無行) */
      public int DifNorLine
      {
        set { mDifNorLine = value; }
        get { return mDifNorLine; }
      }
	  /* 差分行数合計(追加行) */
      public int DifAddLine
      {
        set { mDifAddLine = value; }
        get { return mDifAddLine; }
      }
	  /* 差分行数合計(削除行) */
      public int DifDelLine
      {
        set { mDifDelLine = value; }
        get { return mDifDelLine; }
      }
	  /* 差分行数合計(修正行) */
      public int DifChgLine
      {
        set { mDifChgLine = value; }
        get { return mDifChgLine; }
      }

      /// <summary>
      /// Only sets the log file name; without it DBGLOGFILE is still null when Open calls LogInit.
      /// </summary>
      public void Init()
      {
        /* ログファイル */
        DBGLOGFILE = DefLogFile;
      }
      /// <summary>
      /// Stores the debug mode, creates and opens a new log object, and resets the four counts;
      /// calling it again replaces the log object and clears the counts.
      /// </summary>
      public void Open(int vDbgmode)
      {
        DBGMODE = vDbgmode;
        mlogobj= new CytaRio.LogCtrl();
        mlogobj.LogInit(DBGLOGFILE);
        mlogobj.LogOpen(LogCtrl.DefLogNone);

        DifNorLine = 0;
        DifAddLine = 0;
        DifDelLine = 0;
        DifChgLine = 0;
      }
      /// <summary>
      /// Needs a prior Open, since mlogobj is only created there.
      /// </summary>
      public void Close()
      {
        mlogobj.LogClose();

      }
      /*
       vFmt [in] 整形指定(0固定)) DefDifFmt0 = 0 一行差分整形出力
       vCsvFmt [in] 差分区別出力[、]なし/あり DefDifCsv0 = 0, DefDifCsv1 = 1,
       vStr1 [in] 比較前
       vStr2 [in] 比較後
       out[] 整形された差分文字列
       変更箇所のみを文字列整形する。
       */
      public List<string> GetDiffStr(  int vFmt , int vCsvFmt , List<string> vStr1 , List<string> vStr2  )
      {
        // Each list is copied element by element into a new object[] that the native call takes by
        // reference, so whatever the call does to those arrays never reaches vStr1 or vStr2.
        int cnt1 = vStr1.Count;
        mlogobj.LogfPrint(LogCtrl.DefInfLog,LogCtrl.DefTypNor,"GetDiffStr(str1)行="+cnt1);
        object[] io_s1 = new object[cnt1];        /* 配列変換 */
        for( int i = 0 ; i < cnt1 ; i++ ){
          io_s1[i] = vStr1[i];
        }
        int cnt2 = vStr2.Count;
        mlogobj.LogfPrint(LogCtrl.DefInfLog,LogCtrl.DefTypNor,"GetDiffStr(str2)行="+cnt2);
        object[] io_s2 = new object[cnt2];        /* 配列変換 */
        for( int i = 0 ; i < cnt2 ; i++ ){
          io_s2[i] = vStr2[i];
        }

        object[] outret;              /* C#用   */
        int wret2;
        // IntPtr.Size is 4 in a 32-bit process and 8 in a 64-bit one, so this picks the library
        // built for the running process; a library of the other width cannot be loaded.
        if(IntPtr.Size == 4)
        {
          Native32 native32 = new Native32();
          wret2 = native32.GetDiff(  DBGMODE , vFmt , vCsvFmt , ref io_s1, ref io_s2, out outret);
        }else{
          Native64 native64 = new Native64();
          wret2 = native64.GetDiff(  DBGMODE , vFmt , vCsvFmt , ref io_s1, ref io_s2, out outret);
        }

        List<string> lineary = new List<string>();    /* 結果取得 */
        // A return of zero or below yields an empty list without reading outret; above zero, each
        // returned element becomes one line, and a null element becomes an empty string under
        // Convert.ToString.
        if(wret2 > 0 )
        {
            for(int i = 0 , n = outret.Length; i < n; i++)
            {
              string strline = Convert.ToString(outret[i]);
              lineary.Add(strline);
            }
        }
        
        return lineary;
      }            /* GetDiffStr */
      /*
       vStr1 [in] 比較前
       vStr2 [in] 比較後
       out[] 比較結果
       result = MakeDiffStr( vStr1 , vStr2  );
       */
      public List<diffStct> MakeDiffStr(  List<string> vStr1 , List<string> vStr2  )
      {
        // Same copying as GetDiffStr; the result here is a table of rows rather than plain lines.
        int cnt1 = vStr1.Count;
        mlogobj.LogfPrint(LogCtrl.DefInfLog,LogCtrl.DefTypNor,"MakeDiffStr(str1)行="+cnt1);
        object[] io_s1 = new object[cnt1];        /* 配列変換 */
        for( int i = 0 ; i < cnt1 ; i++ ){
          io_s1[i] = vStr1[i];
        }
        int cnt2 = vStr2.Count;
        mlogobj.LogfPrint(LogCtrl.DefInfLog,LogCtrl.DefTypNor,"MakeDiffStr(str2)行="+cnt2);
        object[] io_s2 = new object[cnt2];        /* 配列変換 */
        for( int i = 0 ; i < cnt2 ; i++ ){
          io_s2[i] = vStr2[i];
        }

        // The four counters are copied into the properties after the call, whatever its return
        // value.
        object[,] outret = null;                /* C#用   */
        int out_dif = 0;
        int out_add = 0;
        int out_del = 0;
        int out_chg = 0;
        int wret2;
        if(IntPtr.Size == 4)
        {
          Native32 native32 = new Native32();
          // DBGMODE fills the native parameter named in_fmt; this method takes no format argument
          // of its own.
          wret2 = native32.MakeDiff(  DBGMODE , ref io_s1, ref io_s2, out outret, out out_dif, out out_add, out out_del, out out_chg );
        }else{
          Native64 native64 = new Native64();
          wret2 = native64.MakeDiff(  DBGMODE , ref io_s1, ref io_s2, out outret, out out_dif, out out_add, out out_del, out out_chg );
        }

        List<diffStct> difary = new List<diffStct>();    /* 結果取得 */
        if(wret2 > 0 )
        {
          // GetUpperBound(0) is the last row index, so adding 1 gives the row count: a 3-row table
          // has upper bound 2 and rcnt 3.
          int rcnt = outret.GetUpperBound(0);
          rcnt += 1;
          for(int  i = 0 ; i < rcnt ; i++ )
          {
            diffStct wdif;
            wdif = new diffStct();
            // Columns 0 to 4 map in order to action, delLine, addLine, delStr and addStr;
            // FmtDiffList writes them back in the same order, so this method's output can be its
            // input.
            wdif.action = Convert.ToString(outret[i,0]);
            wdif.delLine = Convert.ToString(outret[i,1]);
            wdif.addLine = Convert.ToString(outret[i,2]);
            wdif.delStr = Convert.ToString(outret[i,3]);
            wdif.addStr = Convert.ToString(outret[i,4]);
            difary.Add(wdif);        /* 構造体の加算 */
          }
        }
        // DifNorLine takes out_dif, and the add, del and chg counts follow in matching order; all
        // four are set even when wret2 is zero or below and no rows were read.
        DifNorLine = out_dif;
        DifAddLine = out_add;
        DifDelLine = out_del;
        DifChgLine = out_chg;
        
        return difary;
      }            /* MakeDiffStr */
      /*
       * vFmt [in] 整形指定(0固定)) DefDifFmt0 = 0 一行差分整形出力
       vCsvFmt [in] 差分区別出力[、]なし/あり DefDifCsv0 = 0, DefDifCsv1 = 1,
       vDFList [in] 比較結果
       List<string> FmtDiffList
       */
      public List<string> FmtDiffList(   int vFmt , int vCsvFmt , List<diffStct> vDFList )
      {
        // Rebuilds the five-column table from the structs, one row per entry; an empty list gives
        // a 0-by-5 array.
        int difcnt = vDFList.Count;
        mlogobj.LogfPrint(LogCtrl.DefInfLog,LogCtrl.DefTypNor,"FmtDiffList(str1)行="+difcnt);
        object[,] io_s1 = new object[difcnt,5];        /* 配列変換 */
        for( int i = 0 ; i < difcnt ; i++ ){
          io_s1[i,0] = vDFList[i].action;
          io_s1[i,1] = vDFList[i].delLine;
          io_s1[i,2] = vDFList[i].addLine;
          io_s1[i,3] = vDFList[i].delStr;
          io_s1[i,4] = vDFList[i].addStr;
        }
        object[] outret;              /* C#用   */
        int wret2;
        if(IntPtr.Size == 4)
        {
          Native32 native32 = new Native32();
          // The arguments fill the native in_fmt, in_dtl and in_csvfmt in that order, so DBGMODE
          // lands in in_fmt and vFmt in in_dtl.
          wret2 = native32.FmtDiff(DBGMODE, vFmt, vCsvFmt, ref io_s1, out outret);
        }else{
          Native64 native64 = new Native64();
          wret2 = native64.FmtDiff(DBGMODE, vFmt, vCsvFmt, ref io_s1, out outret);
        }
        
        List<string> lineary = new List<string>();    /* 結果取得 */
        // Each returned element becomes one line in order, with null elements turning into empty
        // strings; wret2 is not consulted before reading outret.
        for(int i = 0 , n = outret.Length; i < n; i++)
        {
          string strline = Convert.ToString(outret[i]);
          lineary.Add(strline);
        }       
        return lineary;
      }            /* FmtDiffList */


      /*
       vFileName [in] ファイル名
       vFileAry[out] 読込みデータ
       */
      public int ReadFile(string vFileName , out List<string> vFileAry)
      {                              
        // The line count comes from the returned array alone; the engine's return code is
        // passed back to the caller.
        object[] outret;
        int wret2;
        if(IntPtr.Size == 4)
        {
          Native32 native32 = new Native32();
          wret2 = native32.ReadFile(  vFileName , out outret );          /* リスト読込み */
        }else{
          Native64 native64 = new Native64();
          wret2 = native64.ReadFile(  vFileName , out outret );          /* リスト読込み */
        }

        /* 読込みファイルの取得 */
        int linecnt = outret.Length;
        // Each element of the returned array becomes one string in vFileAry, in order, with null
        // elements turned into empty strings.
        mlogobj.LogfPrint(LogCtrl.DefInfLog,LogCtrl.DefTypNor,"読込みファイル名="+vFileName+" 行数="+linecnt);
        vFileAry = new List<string>();   
        for(int i=0; i<linecnt;i++)
        {
          string strline = Convert.ToString(outret[i]);
          vFileAry.Add(strline);
        }       
        // Returns the engine's result for the read unchanged.
        return wret2;      /* unsafeなし */
      }

      /*
       vFileName [in] ファイル名
       vFileAry[in] 書込データ
       */
      public int WriteFile(string vFileName , List<string> vFileAry)
      {                                 // vFileAry=書込みリスト
        // The list is copied into a fresh object[] so the native by-reference parameter works on
        // that copy and never on the caller's list.
        int linecnt = vFileAry.Count;     /* 配列変換 */
        mlogobj.LogfPrint(LogCtrl.DefInfLog,LogCtrl.DefTypNor,"書き込みファイル名="+vFileName+" 行数="+linecnt);
        object[] io_s1 = new object[linecnt];
        for( int i = 0 ; i < linecnt ; i++ ){
          io_s1[i] = vFileAry[i];
        }

        int wret2;
        // Same width selection as the comparison methods; the file name reaches the library as an
        // ANSI string under the LPStr marshaling of the bindings.
        if(IntPtr.Size == 4)
        {
          Native32 native32 = new Native32();
          wret2 = native32.WriteFile(  vFileName , ref io_s1 );
        }else{
          Native64 native64 = new Native64();
          wret2 = native64.WriteFile(  vFileName , ref io_s1 );
        }
        // Returns the engine's result for the write unchanged.
        return wret2;      /* unsafeなし */
      }

    }            /* MideTroWDiff */

    // ----------------------------
    // 差分結果構造体
    // ----------------------------
    public struct diffStct
    {
      /// <summary>
      /// One result row holding the five table columns as strings in column order 0 to 4; all five
      /// are null on a new instance.
      /// </summary>
      public string action;
      public string delLine;
      public string addLine;
      public string delStr;
      public string addStr;
    }
}        /* DortaTorの終了 */
