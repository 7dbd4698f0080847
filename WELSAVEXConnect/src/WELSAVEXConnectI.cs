   

/*
 * Declares an interface of three parameterless void operations.
 */
namespace WELSAVEX
{ 
	public interface WELSAVEXConnectI{
		void RestartWeatherTray();
		void CallerApplicationExit();
		void LoadFormLabel();
	}
	
} // namespace
