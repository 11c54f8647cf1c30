/*
 * A text widget: font, size, colour, alignment and an optional wrap width, drawn through a tk2d
 * text mesh.
 */
using UnityEngine;

namespace Alpha
{
	public class KText : KGUI
	{
		private tk2dTextMesh _mesh;

		public string FontPath
		{
			get { return Mesh.font; }
			set { Mesh.font = value; }
		}

		public int FontSize
		{
			get { return Mesh.fontSize; }
			set { Mesh.fontSize = value; }
		}

		/// <summary>
		/// Width at which lines wrap; zero or less means no wrapping.
		/// </summary>
		public float MaxWidth
		{
			get { return Mesh.wordWrapWidth; }
			set { Mesh.wordWrapWidth = value; }
		}

		public TextLabel.VerticalAlignment VerticalAlignment { get; set; } = TextLabel.VerticalAlignment.Center;

		public TextLabel.HorizontalAlignment HorizontalAlignment { get; set; } = TextLabel.HorizontalAlignment.Center;

		public string Text
		{
			get { return Mesh.text; }
			set { Mesh.text = value ?? string.Empty; }
		}

		/// <summary>
		/// The size of the text as drawn, wrapping included.
		/// </summary>
		public override Vector2 Size
		{
			get { return Mesh.Size; }
		}

		/// <summary>
		/// Places the text: x as a fraction of the reference width, y and z in world units.
		/// </summary>
		public void NativePosition(float x, float y, float z)
		{
			transform.localPosition = new Vector3(DScreen.RefSize.x * x, y, z);
		}

		/// <summary>
		/// The settings go straight to the mesh; Load only makes sure it is there and coloured.
		/// </summary>
		public override void Load()
		{
			Refresh();
		}

		protected override void Refresh()
		{
			Mesh.color = Drawn(_color);
			Mesh.SortingOrder = SortingOrder;
		}

		private tk2dTextMesh Mesh
		{
			get
			{
				if (_mesh == null)
				{
					_mesh = GetComponent<tk2dTextMesh>() ?? gameObject.AddComponent<tk2dTextMesh>();
				}
				return _mesh;
			}
		}
	}
}
