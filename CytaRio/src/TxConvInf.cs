/*
 * Holds the three ordered collections a conversion reads: reserved-setting entries, regex rules
 * and list entries. It also holds a flag that TxConv checks for exactly 1 before using the list
 * count as its pass count. The array properties hand out fresh copies, so editing an element of a
 * returned array leaves the stored lists untouched. The index methods wrap List<T> and throw
 * ArgumentOutOfRangeException for an index outside the list.
 */
using System.Collections.Generic;

namespace CytaRio {
/// <summary>
/// 初期化ソース＆文字変換ソース＆変換ソースリストの
/// 構造体と、それを格納するクラスを記述する
/// </summary>
    /// <summary>
    /// 変換情報を取り扱うクラス
    /// </summary>
    public class TxConvInf
    {
        /// <summary>
        /// 変換情報を管理する変数
        /// </summary>
        private List<stTxtInit> initInf;
        /// <summary>
        /// The rule list is stored here; TxConv.execHeadConv applies the rules in order.
        /// </summary>
        private List<stTxtRule> ruleInf;
        private List<stTxtList> listInf;
        /// <summary>
        /// Starts at -1; only the value 1 makes TxConv run one pass per list entry.
        /// </summary>
        private int listfnd;

        /// <summary>
        /// 変換情報を返すプロパティ
        /// </summary>
        public stTxtInit[] txtInit
        {
            get
            {
                return initInf.ToArray();
            }
            set
            {
                // The list is cleared before copying, so a null value leaves it empty and then
                // throws at the foreach.
                initInf.Clear();
                foreach (stTxtInit st in value)
                {
                    initInf.Add(st);
                }
            }
        }
        public stTxtRule[] txtRule
        {
            get
            {
                return ruleInf.ToArray();
            }
            set
            {
                ruleInf.Clear();
                foreach (stTxtRule st in value)
                {
                    ruleInf.Add(st);
                }
            }
        }
        public stTxtList[] txtList
        {
            get
            {
                // TxConv reads this once per matched rule, so each call copies the whole list.
                return listInf.ToArray();
            }
            set
            {
                listInf.Clear();
                foreach (stTxtList st in value)
                {
                    listInf.Add(st);
                }
            }
        }
        public int txtListFnd
        {
            get { return listfnd; }
            set { listfnd = value; }
        }


        /// <summary>
        /// コンストラクター
        /// </summary>
        public TxConvInf()
        {
            initInf = new List<stTxtInit>();
            ruleInf = new List<stTxtRule>();
            listInf = new List<stTxtList>();
            listfnd = -1;     // -1:無効 0:見つけた
        }

        /// <summary>
        /// 初期化ソースのメソッド群
        /// </summary>
        public void addInit(stTxtInit vItem)
        {
            initInf.Add(vItem);
        }
        public void setInit(stTxtInit vItem, int vIdx)
        {
            // Replaces an existing entry only; it cannot append.
            initInf[vIdx] = vItem;
        }
        public stTxtInit getInit(int vIdx)
        {
            return initInf[vIdx];
        }
        public int getInitCnt()
        {
            return initInf.Count;
        }

        /// <summary>
        /// 変換ルールのメソッド群
        /// </summary>
        public void addRule(stTxtRule vItem)
        {
            ruleInf.Add(vItem);
        }
        public void setRule(stTxtRule vItem, int vIdx)
        {
            ruleInf[vIdx] = vItem;
        }
        public stTxtRule getRule(int vIdx)
        {
            return ruleInf[vIdx];
        }
        public int getRuleCnt()
        {
            return ruleInf.Count;
        }

        /// <summary>
        /// 変換パラメータリストのメソッド群
        /// </summary>
        public void addList(stTxtList vItem)
        {
            listInf.Add(vItem);
        }
        public void setList(stTxtList vItem, int vIdx)
        {
            listInf[vIdx] = vItem;
        }
        public stTxtList getList(int vIdx)
        {
            return listInf[vIdx];
        }
        public int getListCnt()
        {
            return listInf.Count;
        }

    }

}
