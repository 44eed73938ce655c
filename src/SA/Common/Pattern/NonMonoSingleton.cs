/*
 * Lazily creates one shared T through its parameterless constructor the first time Instance is
 * read.
 */
namespace SA.Common.Pattern {

	
	public abstract class  NonMonoSingleton<T> where T : NonMonoSingleton<T>, new() {
		private static T _Instance;

		public static T Instance {
			get {
				if(_Instance == null) {
					_Instance = new T();
				}

				return _Instance;
			}
		}

	}
}
