/*
 * Declares the native entry points for comparing, formatting, reading and writing line lists, once
 * against the 32-bit library and once against the 64-bit one. Both classes have the same five
 * functions and the same instance wrappers. Each wrapper forwards its arguments in order to the
 * static extern of the same role and returns the native result unchanged. Callers create whichever
 * class matches the process width, because a process can load only a library of its own width.
 */
using System.Runtime.InteropServices;

namespace DortaTor
{
    /* 32bit用 */
    class Native32
    {
      /// <summary>
      /// Line arrays cross as object arrays; io_ arrays are passed by reference so the library may
      /// read or replace them, and out_ret is filled by the library.
      /// </summary>
      [DllImport("MideTroCLIB.dll")]
      public static extern
        int YSTXCLIB_GetDiffStr(
              int in_mode ,int in_fmt ,int in_csvfmt ,
              ref object[] io_s1 ,ref object[] io_s2 ,out object[] out_ret );

      /// <summary>
      /// Takes two line arrays and returns a table through out_ret plus four counts; the managed
      /// caller reads five columns per row from that table.
      /// </summary>
      [DllImport("MideTroCLIB.dll")]
      public static extern
        int YSTXCLIB_MakeDiffStr(
              int in_fmt ,
              ref object[] io_s1 ,ref object[] io_s2 ,out object[,] out_ret ,
              out int out_dif ,out int out_add ,out int out_del ,out int out_chg );

      /// <summary>
      /// Turns a five-column result table back into plain output lines.
      /// </summary>
      [DllImport("MideTroCLIB.dll")]
      public static extern
        int YSTXCLIB_FmtDiffStr(
              int in_fmt ,int in_dtl ,int in_csvfmt ,
              ref object[,] io_s ,out object[] out_ret );

      /// <summary>
      /// LPStr marshals the path as a null-terminated ANSI string, so characters outside the system
      /// code page cannot pass through unchanged.
      /// </summary>
      [DllImport("MideTroCLIB.dll")]  /* ファイル読込み/書き出し追加 */
      public static extern
        int YSTXCLIB_ReadFile(
              [MarshalAs(UnmanagedType.LPStr)] string vInFilePath , out object[] out_ret);

      [DllImport("MideTroCLIB.dll")]
      public static extern
        int YSTXCLIB_WriteFile(
              [MarshalAs(UnmanagedType.LPStr)] string vOutFilePath , ref object[] io_s);

      /// <summary>
      /// Each instance method forwards its arguments unchanged to the matching static extern and
      /// returns its result as is.
      /// </summary>
      public int GetDiff(int in_mode , int in_fmt , int in_csvfmt , ref object[] io_s1 , ref object[] io_s2 , out object[] out_ret )
      {
        return YSTXCLIB_GetDiffStr( in_mode , in_fmt , in_csvfmt , ref io_s1 , ref io_s2 , out out_ret );
      }
      public int MakeDiff(int in_fmt , ref object[] io_s1 , ref object[] io_s2 , out object[,] out_ret , out int out_dif , out int out_add , out int out_del , out int out_chg )
      {
        return YSTXCLIB_MakeDiffStr(in_fmt , ref io_s1 , ref io_s2 , out out_ret , out out_dif , out out_add , out out_del , out out_chg );
      }
      public int ReadFile(string vInFilePath , out object[] out_ret ) /* ファイル読込み追加 */
      {
        return YSTXCLIB_ReadFile( vInFilePath , out out_ret );
      }
      public int WriteFile(string vOutFilePath , ref object[] io_s1 ) /* ファイル書き出し追加 */
      {
        return YSTXCLIB_WriteFile( vOutFilePath , ref io_s1 );
      }


      /// <summary>
      /// in_dtl sits between in_fmt and in_csvfmt here and in the extern, so the argument order
      /// must match the native signature exactly.
      /// </summary>
      public int FmtDiff(int in_fmt , int in_dtl , int in_csvfmt , ref object[,] io_s1 , out object[] out_ret )
      {
        return YSTXCLIB_FmtDiffStr(in_fmt , in_dtl , in_csvfmt , ref io_s1 , out out_ret );
      }
    }

    /* 64bit用 */
    class Native64
    {
      /// <summary>
      /// Same signatures as in Native32, with only the library name differing; a change to one
      /// class needs the same change in the other for both widths to behave alike.
      /// </summary>
      [DllImport("MideTroCLIB64.dll")]
      public static extern
        int YSTXCLIB_GetDiffStr(
              int in_mode, int in_fmt ,int in_csvfmt ,
              ref object[] io_s1, ref object[] io_s2, out object[] out_ret);

      [DllImport("MideTroCLIB64.dll")]
      public static extern
        int YSTXCLIB_MakeDiffStr(
              int in_fmt ,ref object[] io_s1 , ref object[] io_s2 , out object[,] out_ret,
              out int out_dif, out int out_add, out int out_del, out int out_chg);

      [DllImport("MideTroCLIB64.dll")]
      public static extern
        int YSTXCLIB_FmtDiffStr(int in_fmt, int in_dtl ,int in_csvfmt,
				ref object[,] io_s1, out object[] out_ret);

      [DllImport("MideTroCLIB64.dll")]  /* ファイル読込み/書き出し追加 */
      public static extern
        int YSTXCLIB_ReadFile(
              [MarshalAs(UnmanagedType.LPStr)] string vInFilePath , out object[] out_ret);

      [DllImport("MideTroCLIB64.dll")]
      public static extern
        int YSTXCLIB_WriteFile(
              [MarshalAs(UnmanagedType.LPStr)] string vOutFilePath , ref object[] io_s);

      public int GetDiff(int in_mode , int in_fmt ,int in_csvfmt ,ref object[] io_s1, ref object[] io_s2, out object[] out_ret)
      {
        return YSTXCLIB_GetDiffStr( in_mode , in_fmt ,in_csvfmt , ref io_s1, ref io_s2, out out_ret);
      }
      public int MakeDiff(int in_fmt, ref object[] io_s1, ref object[] io_s2, out object[,] out_ret, out int out_dif, out int out_add, out int out_del, out int out_chg)
      {
        return YSTXCLIB_MakeDiffStr(in_fmt, ref io_s1, ref io_s2, out out_ret, out out_dif, out out_add, out out_del, out out_chg);
      }
      public int ReadFile(string vInFilePath , out object[] out_ret) /* ファイル読込み追加 */
      {
        return YSTXCLIB_ReadFile( vInFilePath , out out_ret );
      }
      public int WriteFile(string vOutFilePath , ref object[] io_s1 ) /* ファイル書き出し追加 */
      {    
        return YSTXCLIB_WriteFile( vOutFilePath , ref io_s1 );
      }

      /// <summary>
      /// Same positional mapping of in_fmt, in_dtl and in_csvfmt as Native32.FmtDiff.
      /// </summary>
      public int FmtDiff(int in_fmt, int in_dtl ,int in_csvfmt, ref object[,] io_s1, out object[] out_ret)
      {
        return YSTXCLIB_FmtDiffStr(in_fmt, in_dtl ,in_csvfmt, ref io_s1, out out_ret);
      }

    }
}
