/*
 * A screen-wide mesh of soft particles used for fog and flashes: Build makes it, ActionMoveTo
 * reshapes it over time.
 */
using Tween;
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class ShurikenMesh : ActionObject
{
	/// <summary>
	/// Moves the mesh's centre to position and its size to size over duration, while the particle
	/// count goes to particles (negative: unchanged) and the opacity to opacity.
	/// </summary>
	public class ActionMoveTo : TweenInterval
	{
		private readonly Vector3 _position;
		private readonly Vector2 _size;
		private readonly float _particles;
		private readonly float _opacity;
		private Vector3 _startPosition;
		private Vector2 _startSize;
		private float _startParticles;
		private float _startOpacity;

		public ActionMoveTo(Vector3 position, Vector3 size, float duration, float particles, float opacity)
			: base(duration)
		{
			_position = position;
			_size = size;
			_particles = particles;
			_opacity = opacity;
		}

		protected override void Start(ITarget target)
		{
			base.Start(target);
			var mesh = (ShurikenMesh)target;
			_startPosition = mesh.Position;
			_startSize = mesh.Size;
			_startParticles = mesh._particles;
			_startOpacity = mesh.Color.a;
		}

		protected override void Update(float f)
		{
			var mesh = (ShurikenMesh)_target;
			mesh.Position = _startPosition + (_position - _startPosition) * f;
			mesh.Size = _startSize + (_size - _startSize) * f;
			if (_particles >= 0)
				mesh._particles = _startParticles + (_particles - _startParticles) * f;
			var color = mesh.Color;
			color.a = _startOpacity + (_opacity - _startOpacity) * f;
			mesh.Color = color;
		}
	}

	/// <summary>
	/// How many particles the mesh holds.
	/// </summary>
	private float _particles;

	/// <summary>
	/// Width of the screen the mesh covers.
	/// </summary>
	public float ScreenWidth { get; set; }

	public float ScreenHeight { get; set; }

	/// <summary>
	/// Makes the mesh: particles particles of the colour spread over size around position.
	/// </summary>
	public void Build(Vector3 position, Vector3 size, Color color, int particles)
	{
		Position = position;
		Size = size;
		Color = color;
		_particles = particles;
	}
}
