using System.Runtime.InteropServices;

namespace Agilent.BRARENIA.ALDEREL.Components
{
	/// <summary>
	/// Summary description for Sound.
	/// </summary>
	public class Sound
	{
		/// <summary>
		/// Imported from winmm; the return value is non-zero on success and the callers here ignore
		/// it.
		/// </summary>
		[DllImport("winmm.dll", EntryPoint = "PlaySound", CharSet = CharSet.Auto)] 
		private static extern int PlaySound(string pszSound, int hmod, int flags); 
		
		public Sound()
		{
		}

		// This enumeration describes the different flags that can be 
		// passed to the PlaySound() function.
		// SND_ASYNC: plays the sound asynchronously
		// SND_FILENAME: specifies that thisSound refers to a .wav file
		// SND_LOOP: plays the sound in a loop
		// SND_NODEFAULT: no default sound is played on failure
		// SND_NOSTOP: The sound should not be stopped by another sound
		// SND_NOWAIT: Return immediately on a failure
		// SND_PURGE: Stop all sound playback
		// SND_SYNC: Synchronous operation
		public enum SND
		{
			SND_SYNC          = 0x0000,  /* play synchronously (default) */ 
			SND_ASYNC         = 0x0001,  /* play asynchronously */ 
			/// <summary>
			/// The values follow the PlaySound flag definitions and are combined with bitwise OR.
			/// </summary>
			SND_NODEFAULT     = 0x0002,  /* silence (!default) if sound not found */ 
			SND_MEMORY        = 0x0004,  /* pszSound points to a memory file */ 
			SND_LOOP          = 0x0008,  /* loop the sound until next sndPlaySound */ 
			SND_NOSTOP        = 0x0010,  /* don't stop any currently playing sound */ 
			SND_NOWAIT        = 0x00002000, /* don't wait if the driver is busy */ 
			SND_ALIAS         = 0x00010000, /* name is a registry alias */ 
			/// <summary>
			/// Contains the SND_ALIAS bit, so testing for SND_ALIAS with a mask also matches this
			/// flag.
			/// </summary>
			SND_ALIAS_ID      = 0x00110000, /* alias is a predefined ID */ 
			SND_FILENAME      = 0x00020000, /* name is file name */ 
			/// <summary>
			/// Contains the SND_MEMORY bit as well as its own.
			/// </summary>
			SND_RESOURCE      = 0x00040004, /* name is resource name or atom */ 
			SND_PURGE         = 0x40,       /* purge non-static events for task */ 
			SND_APPLICATION   = 0x80,       /* look for application specific association */ 
		}

		
			
		/// <summary>
		/// play a sound by its system event-key
		/// </summary>
		/// <param name="pszSound"></param>
		public static void PlaySoundEvent(string pszSound)
		{
			// Asynchronous and no-wait, so the call returns at once and does not block the UI
			// thread; the name is looked up as a registry sound alias.
			PlaySound(pszSound, 0, (int)(SND.SND_NOWAIT | 
				SND.SND_ASYNC | SND.SND_ALIAS)); 
		}

		/// <summary>
		/// play the system exclamation sound
		/// </summary>
		public static void PlayExclamation()
		{
			// Registry path of the system exclamation event, passed as an alias name.
			PlaySoundEvent("AppEvents\\EventLabels\\SystemExclamation");
		}
	}
}
