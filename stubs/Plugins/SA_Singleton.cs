// Stand-in for the mobile plug-in's SA_Singleton: one shared instance of T, made on first use and kept for the run.
public class SA_Singleton<T> where T : class, new()
{
	private static T s_Instance;

	public static T instance { get { if (s_Instance == null) s_Instance = new T(); return s_Instance; } }
}
