/*
 * Keeps a set of display units under string keys, each with a factor, a format and a name, plus
 * one selected unit used to turn raw values into text. Units get an Index equal to the count at
 * the time they are added, and index lookups take the key at that position in the dictionary's key
 * order, so index and key lookups agree only while that order follows insertion. Changing the
 * selection raises UnitChanged with the old and new unit, and GetText scales a value by the
 * selected unit's factor and appends its name. A unit must be selected before SelectNextUnit or
 * GetText is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MelneNex
{
    public class Units
    {
        private Dictionary<string, Unit> myUnits = new Dictionary<string, Unit>();

        #region Events
        public delegate void UnitChangedEvent(Unit OldUnit, Unit NewUnit);
        public event UnitChangedEvent UnitChanged;
        #endregion Events


        #region Add/Change/Get Units
        /// <summary>ユニット情報を追加します</summary>
        /// <param name="Key">ユニットを識別するキー文字</param>
        /// <param name="Name">ユニットの名称</param>
        /// <param name="Factor">ユニットの係数</param>
        /// <param name="Format">ユニットの書式</param>
        /// <param name="Image">表示時に使用するアイコン</param>
        /// <param name="Description">表示時に使用する解説</param>
        /// <param name="Object">任意のオブジェクト</param>
        public void AddUnit(string Key, string Name, double Factor, string Format, System.Drawing.Image Image, string Description, Object Object)
        {
            try
            {
                // A Factor of 0 gives an infinite IFactor instead of throwing, since it is a
                // double division.
                Unit U = new Unit(Name, Factor, Format, Image, Description, Object);

                // Index is taken before Add; when Add throws on a duplicate or null key the unit
                // is dropped, so Count and later indexes stay in step.
                U.Index = this.myUnits.Count;
                this.myUnits.Add(Key, U);
            }
            catch (Exception Ex)
            {
                // Failures are shown in a message box and not rethrown, so the caller can't tell
                // whether the unit was added.
                System.Windows.Forms.MessageBox.Show(Ex.Message);
            };
        }

        /// <summary>ユニット情報を追加します</summary>
        /// <param name="Key">ユニットを識別するキー文字</param>
        /// <param name="Name">ユニットの名称</param>
        /// <param name="Factor">ユニットの係数</param>
        /// <param name="Format">ユニットの書式</param>
        /// <param name="Image">表示時に使用するアイコン</param>
        public void AddUnit(string Key, string Name, double Factor, string Format, System.Drawing.Image Image)
        {
            try
            {
                Unit U = new Unit(Name, Factor, Format, Image, "", null);
                U.Index = this.myUnits.Count;
                this.myUnits.Add(Key, U);
            }
            catch (Exception Ex)
            {
                System.Windows.Forms.MessageBox.Show(Ex.Message);
            };
        }
        #endregion Add/Change/Get Units


        #region Select
        public Unit SelectedUnit { get; set; }
        public Unit SelectUnit(int Index)
        {
            // An index outside 0..Count-1 throws before any selection change.
            return SelectUnit(this.myUnits.Keys.ToArray()[Index]);
        }
        public Unit SelectUnit(string Key)
        {
            // An unknown key throws KeyNotFoundException; selecting the unit that is already
            // selected raises no event.
            if (this.myUnits[Key] != this.SelectedUnit)
            {
                Unit OldUnit = this.SelectedUnit;
                this.SelectedUnit = this.myUnits[Key];

                // On the first selection OldUnit is null, so handlers must accept a null old unit.
                if (this.UnitChanged != null)
                    this.UnitChanged(OldUnit, this.SelectedUnit);
            };
            return this.SelectedUnit;
        }
        #endregion Select

        /// <summary>登録されているユニットのキー文字を取得します</summary>
        public string[] GetKeys()
        {
            return this.myUnits.Keys.ToArray();
        }

        /// <summary>登録されているユニットの数を取得します</summary>
        public int UnitCount
        {
            get
            {
                return this.myUnits.Count;
            }
        }

        /// <summary>登録されているユニットを取得します</summary>
        /// <param name="Index">登録されているユニットのインデクス番号</param>
        public Unit GetUnit(int Index)
        {
            return this.myUnits[this.myUnits.Keys.ToArray()[Index]];
        }

        /// <summary>登録されているユニットを取得します</summary>
        /// <param name="Key">登録されているユニットのキー文字</param>
        public Unit GetUnit(string Key)
        {
            return this.myUnits[Key];
        }

        #region OverRideFunctions
        /// <summary>次のユニットを変更を行います</summary>
        public Unit SelectNextUnit()
        {
            int Index = this.SelectedUnit.Index + 1;
            // Wraps around, e.g. with 3 units and index 2 selected, 3 becomes 0; this throws if
            // nothing is selected yet.
            if (Index >= this.myUnits.Count) Index = 0;
            return this.SelectUnit(Index);
        }
        /// <summary>指定された数値を書式化された文字列に変換します</summary>
        /// <param name="Value">変換する数値</param>
        public string GetText(float Value)
        {
            // Uses the float factor, e.g. Factor 1000, Format "0.0", Name "mm" and Value 1.5 give
            // "1500.0mm"; no space is put before the name and the current culture sets the decimal
            // mark.
            return (Value * this.SelectedUnit.SingleFactor).ToString(this.SelectedUnit.Format) + this.SelectedUnit.Name;
        }
        /// <summary>指定された数値を書式化された文字列に変換します</summary>
        /// <param name="Value">変換する数値</param>
        public string GetText(double Value)
        {
            // The double overload also multiplies by the float SingleFactor, so the factor carries
            // float precision here too.
            return (Value * this.SelectedUnit.SingleFactor).ToString(this.SelectedUnit.Format) + this.SelectedUnit.Name;
        }
        #endregion OverRideFunctions

        /// <summary>整形された文字列ならびにユニットへの処理を行うための操作を提供します</summary>
        public class Unit
        {
            /// <summary>ユニットを表す名称(例：メートル=m,フィート=ft)</summary>
            public string Name;
            /// <summary>1メートルを１としたときの係数</summary>
            public double Factor;
            /// <summary>係数の除数</summary>
            public double IFactor;
            /// <summary>Float情報にたいする係数</summary>
            public Single SingleFactor;
            /// <summary>Float情報にたいする係数の除数</summary>
            public Single ISingleFactor;
            /// <summary>アイコン</summary>
            public System.Drawing.Image Image;
            /// <summary>単位の説明</summary>
            public string Description;
            /// <summary>この単位にひもづけされる任意の情報</summary>
            public Object Object;
            /// <summary>登録されたインデクス番号</summary>
            public int Index { get; internal set; }
            /// <summary>出力時の書式</summary>
            public string Format;

            #region Constractor
            /// <summary>コンストラクタです</summary>
            /// <param name="Name">ユニットを表す名称(例：メートル=m,フィート=ft)</param>
            /// <param name="Factor">1メートルを１としたときの係数</param>
            /// <param name="Format">出力時の書式</param>
            /// <param name="Image">アイコン</param>
            /// <param name="Description">単位の説明</param>
            /// <param name="Object">この単位にひもづけされる任意の情報</param>
            public Unit(string Name, double Factor, string Format, System.Drawing.Image Image, string Description, Object Object)
            {
                // Reciprocal and float copies of the factor are computed once here; changing
                // Factor later leaves IFactor, SingleFactor and ISingleFactor unchanged.
                this.Name = Name;
                this.Factor = Factor;
                this.IFactor = 1 / Factor;
                this.Format = Format;
                this.SingleFactor = Convert.ToSingle(Factor);
                this.ISingleFactor = Convert.ToSingle(this.IFactor);
                this.Image = Image;
                this.Description = Description;
                this.Object = Object;
            }
            #endregion Constractor
        }
    }
}
