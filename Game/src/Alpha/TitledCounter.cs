/*
 * A statistics line: a title above a value text.
 */
using System;
using UnityEngine;

namespace Alpha
{
	public class TitledCounter : KGUI
	{
		private const float Gap = 4f;

		private KText _title;
		private KText _value;
		private string _text;

		public string TitleText { get; set; }

		public Color TitleColor { get; set; } = Color.white;

		public Color TextColor { get; set; } = Color.white;

		/// <summary>
		/// The value shown; may change after Load.
		/// </summary>
		public string Text
		{
			get { return _text; }
			set
			{
				_text = value;
				if (_value != null)
				{
					_value.Text = value;
					Place();
				}
			}
		}

		public override void Load()
		{
			_title = AddText("Title", TitleText, TitleColor, 26);
			_value = AddText("Value", _text, TextColor, 40);
			Place();
		}

		private KText AddText(string name, string text, Color color, int fontSize)
		{
			KText line = AddPart<KText>(name);
			line.FontPath = "Fonts/PT_Sans-Regular";
			line.FontSize = fontSize;
			line.Color = color;
			line.Text = text;
			line.Load();
			return line;
		}

		/// <summary>
		/// The title's top and the value's bottom meet the edges of Size.
		/// </summary>
		private void Place()
		{
			Vector2 title = _title.Size, value = _value.Size;
			_size = new Vector2(Math.Max(title.x, value.x), title.y + Gap + value.y);
			_title.transform.localPosition = new Vector3(0f, (_size.y - title.y) / 2f, 0f);
			_value.transform.localPosition = new Vector3(0f, (value.y - _size.y) / 2f, 0f);
		}
	}
}
