using UnityEngine;

namespace Pathfinding {
	/// <summary>
	/// Kinds of path data a modifier reads or writes.
	/// </summary>
	[System.Flags]
	public enum ModifierData {
		/// <summary>
		/// All is -1, which sets every bit. Nodes (3) is StrictNodePath | NodePath, and Vector (12)
		/// is StrictVectorPath | VectorPath.
		/// </summary>
		All = -1,
		StrictNodePath = 1,
		NodePath = 2,
		StrictVectorPath = 4,
		VectorPath = 8,
		Original = 16,
		None = 0,
		Nodes = 3,
		Vector = 12,
	}

	/// <summary>
	/// Interface for path modifiers.
	/// </summary>
	public interface IPathModifier {
		int Priority { get; set; }

		ModifierData input { get; }

		ModifierData output { get; }

		void ApplyOriginal (Path p);

		void Apply (Path p, ModifierData source);

		void PreProcess (Path p);
	}
}
