/*
 * Holds one editable setting as a current Value and its original OrgValue, with a private type tag
 * chosen from the value's runtime type at construction. ValueChanged compares the two by that tag,
 * and Restore copies the original back. Optional bounds and a message feed an
 * InputValidatingObject. A string-keyed dictionary of old values can be attached, and Clone makes
 * a shallow copy.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace JalleRio
{
	public class NodeData:ICloneable
	{
		public String Name = String.Empty;
		public object Value;
		public object OrgValue;
		public System.Drawing.Color NoticeColor;
		private bool ignoreDefault = false;
		private enum DataType {None, Bool, Int, Long, Dbl, Date, String, OptionElement, ListElement, DblNull, Font, Color, DashStyle, HatchStyle};
		public String Key;
		public String NewID;
		private object maximum;
		private object minimum;
		private string validationMessage;
		/// <summary>
		/// Created on the first SetOld. It is null until then, and GetOld() returns it as is.
		/// </summary>
		private Dictionary<string, string> oldValues;
		public String HelpID = String.Empty;
		/// <summary>
		/// When set, ValueChanged reports a change whatever the values are.
		/// </summary>
		public bool ChartSkinChanged = false;

		private DataType Type { get; set; }

		public NodeData()
		{
			Type = DataType.None;
		}

		public NodeData(object value, string key)
		{
			Type = dataType(value);
			Value = value;
			OrgValue = value;
			Key = key;
		}

		/// <summary>
		/// isObject true forces the None tag, so ValueChanged falls back to reference comparison.
		/// </summary>
		public NodeData(object value, string key, bool isObject)
		{
			if (isObject)
				Type = DataType.None;
			else
				Type = dataType(value);
			Value = value;
			OrgValue = value;
			Key = key;
		}

		private DataType dataType(object value)
		{
			DataType typ;
			// A null value is tagged DblNull. A boxed double also matches Double?, so doubles get
			// that tag as well.
			if (value == null || value is Double?)
				typ = DataType.DblNull;
			else if (value is bool)
				typ = DataType.Bool;
			else if (value is int)
				typ = DataType.Int;
			else if (value is Int64)
				typ = DataType.Long;
			else if (value is String)
				typ = DataType.String;
			else if (value is Double)
				typ = DataType.Dbl;
			else if (value is DateTime)
				typ = DataType.Date;
			else if (value is Color)
				typ = DataType.Color;
			else if (value is System.Drawing.Drawing2D.DashStyle)
				typ = DataType.DashStyle;
			else if (value is System.Drawing.Drawing2D.HatchStyle)
				typ = DataType.HatchStyle;
			else if (value is Font)
				typ = DataType.Font;
			else
				typ = DataType.None;
			return typ;
		}

		/// <summary>
		/// Used for a newly named item: the name is the string value, the key is empty, and the
		/// temporary id is kept as text in NewID.
		/// </summary>
		public NodeData(string newName, int tmpID)
		{
			Type = DataType.String;
			Value = newName;
			OrgValue = newName;
			Key = string.Empty;
			this.NewID = tmpID.ToString();
		}

		/// <summary>
		/// This constructor recognises only null or double, int, Font, Color, DashStyle and
		/// HatchStyle; other values get None. When bounds come without a message, one is built from
		/// resources. For example, min 0 and max 100 use ValidBetween with "0" and "100". A min
		/// alone uses ValidGreaterEqual, and a max alone uses ValidLessEqual.
		/// </summary>
		public NodeData(object value, string key, object min, object max, string errMsg)
		{
			if (value == null || value is Double?)
				Type = DataType.DblNull;
			else if (value is int)
				Type = DataType.Int;
			else if (value is Double)
				Type = DataType.Dbl;
			else if (value is Font)
				Type = DataType.Font;
			else if (value is Color)
				Type = DataType.Color;
			else if (value is System.Drawing.Drawing2D.DashStyle)
				Type = DataType.DashStyle;
			else if (value is System.Drawing.Drawing2D.HatchStyle)
				Type = DataType.HatchStyle;
			else
				Type = DataType.None;

			Value = value;
			OrgValue = value;
			Key = key;

			maximum = max;
			minimum = min;
			validationMessage = errMsg;
			if ((max != null || min != null) && (errMsg == null || errMsg == string.Empty))
			{
				if (max != null && min != null)
					validationMessage = DRANERELStrings.GetResourceString(Properties.Resources.ValidBetween, min.ToString(), max.ToString());
				else if (min != null)
					validationMessage = DRANERELStrings.GetResourceString(Properties.Resources.ValidGreaterEqual, min.ToString());
				else
					validationMessage = DRANERELStrings.GetResourceString(Properties.Resources.ValidLessEqual, max.ToString());
			}
		}

		/// <summary>
		/// Option and list elements hold a numeric value, and Key is left null.
		/// </summary>
		public NodeData(bool multiSelect, int value)
		{
			if (multiSelect)
				Type = DataType.ListElement;
			else
				Type = DataType.OptionElement;
			Value = value;
			OrgValue = value;
		}

        public NodeData(bool multiSelect, long value)
        {
            if (multiSelect)
                Type = DataType.ListElement;
            else
                Type = DataType.OptionElement;
            Value = value;
            OrgValue = value;
        }

		public bool IsNone()
		{
			return Type == DataType.None;
		}

		public bool IsInt() {
			return Type == DataType.Int;
		}

        public bool IsLong()
        {
            return Type == DataType.Long;
        }

		public bool IsBool() {
			return Type == DataType.Bool;
		}
		public bool IsString() {
			return Type == DataType.String;
		}
		public bool IsDbl() {
			return Type == DataType.Dbl;
		}
		public bool IsDblNull() {
			return Type == DataType.DblNull;
		}
		public bool IsDate() {
			return Type == DataType.Date;
		}
		public bool IsOptionElement() {
			return Type == DataType.OptionElement;
		}
		public bool IsListElement() {
			return Type == DataType.ListElement;
		}
		public bool IsColor() {
			return Type == DataType.Color;
		}
		public bool IsFont() {
			return Type == DataType.Font;
		}
		public bool IsDashStyle() {
			return Type == DataType.DashStyle;
		}
		public bool IsHatchStyle() {
			return Type == DataType.HatchStyle;
		}

		public bool ValueChanged()
		{
			if (ChartSkinChanged)
				return true;
			switch (Type)
			{
				case DataType.Bool:
					return (bool)Value != (bool)OrgValue;
				case DataType.Date:
					return (DateTime)Value != (DateTime)OrgValue;
				case DataType.Dbl:
					return (double)Value != (double)OrgValue;
				// Two nulls count as unchanged and one null as changed. Otherwise the values are
				// compared as doubles.
				case DataType.DblNull:
                    if (Value == null && OrgValue == null)
                        return false;
                    if (Value == null || OrgValue == null)
                        return true;
					return Convert.ToDouble(Value) != Convert.ToDouble(OrgValue);
				case DataType.Int:
                case DataType.Long:
				case DataType.OptionElement:
				case DataType.ListElement:
					// Comparing through Int64 lets an int and a long holding the same number count
					// as equal.
					return Convert.ToInt64(Value) != Convert.ToInt64(OrgValue);
				case DataType.String:
					return Value.ToString() != OrgValue.ToString();
				case DataType.Color:
					return (Color)Value != (Color)OrgValue;
				case DataType.Font:
					return (System.Drawing.Font)Value != (System.Drawing.Font)OrgValue;
				case DataType.DashStyle:
					return (System.Drawing.Drawing2D.DashStyle)Value != (System.Drawing.Drawing2D.DashStyle)OrgValue;
				case DataType.HatchStyle:
					return (System.Drawing.Drawing2D.HatchStyle)Value != (System.Drawing.Drawing2D.HatchStyle)OrgValue;
				default:
					break;
			}
			// For None and any other tag, the boxed objects are compared by reference, so equal
			// values in separate boxes count as changed.
			return Value != OrgValue;
		}

		public bool HasValidation()
		{
			// A DblNull value always gets a validator, even without bounds.
			return maximum != null || minimum != null || Type == DataType.DblNull;
		}

		public InputValidatingObject Validator()
		{
			return new InputValidatingObject(minimum, maximum, validationMessage, Type == DataType.DblNull);
		}

		public void Restore()
		{
			Value = OrgValue;
		}

		public void SetOld(string key, string value)
		{
			if (oldValues==null) oldValues = new Dictionary<string, string>();
			// Dictionary.Add throws if the key is already present, so call clearOld before reusing
			// a key.
			oldValues.Add(key, value);
		}

		public Dictionary<string, string> GetOld()
		{
			// Returns null if SetOld was never called.
			return oldValues;
		}

		public void clearOld()
		{
			if (oldValues != null)
			{
				oldValues.Clear();
			}
		}
		public string GetOld(string key)
		{
			// Throws if the key is absent or no old values exist, so check HasOld(key) first.
			return oldValues[key];
		}

		public bool HasOld()
		{
			return oldValues != null && oldValues.Count > 0;
		}

		public bool HasOld(string key)
		{
			return oldValues != null && oldValues.ContainsKey(key);
		}

		public bool IgnoreDefault { get { return ignoreDefault; } set { ignoreDefault = value; } }

        object ICloneable.Clone()
        {
			return this.Clone();
        }

		public NodeData Clone()
		{
			// Shallow copy: the clone shares the oldValues dictionary and any reference-type Value
			// with the original.
			return (NodeData)this.MemberwiseClone();
		}

	}
}
