namespace Pathfinding.Util {

	/// <summary>
	/// Object that can be kept in a pool.
	/// </summary>
	public interface IAstarPooledObject {
		/// <summary>
		/// Called as the object is put into a pool.
		/// </summary>
		void OnEnterPool ();
	}
}
