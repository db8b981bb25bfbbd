// Stand-in for the maker's socket library (ZalladexConnection): no socket is opened; setkey only
// notes that the session key was handed over.
namespace ZalladexConnection
{
	public class TcpNetwork
	{
		static TcpNetwork s_Instance;
		bool m_Keyed;

		public static TcpNetwork instance { get { return s_Instance ?? (s_Instance = new TcpNetwork()); } }

		public void setkey() { m_Keyed = true; }
	}
}
