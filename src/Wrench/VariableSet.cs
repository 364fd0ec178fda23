/*
 * String map from code to value where setting null deletes the key. GetValue first tries the code
 * with Text.VariableModifiers appended, then the plain code, returning null if neither exists; the
 * indexer routes through GetValue and SetValue.
 */
using System.Collections.Generic;

namespace Wrench {
	public class VariableSet {

		public Dictionary<string, string> Map;

		public VariableSet ()
		{
			Map = new Dictionary<string, string> ();
        }



        public void Clear()
		{
			Map.Clear ();
		}

		public void Add(string code, string value)
		{
			SetValue(code, value);
		}

		public void Remove(string code)
		{
			SetValue (code, null);
		}

		public bool Contains (string code)
		{
			return Map.ContainsKey (code);
		}

		public virtual string GetValue(string code)
		{
			string value;

			if (!Map.TryGetValue(code + Text.VariableModifiers, out value))
				Map.TryGetValue(code, out value);
            
			return value;
		}

		/// <summary>
		/// Add and Remove both route here, so an override sees both.
		/// </summary>
		public virtual void SetValue(string code, string value)
		{
			if (value == null) 
			{
				Map.Remove(code);
				return;
			}
			Map[code] = value;
		}

		public string this[string code]
		{
			get
			{
				return GetValue(code);
			}
			set
			{
				SetValue(code, value);
			}
		}
	}
}
