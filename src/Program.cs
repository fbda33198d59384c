namespace RenAlertServer {
	class Program {
		// Wird vom Dedicated Server beim Beenden zurückgegeben
		private const int renFdsQuitForced = -1073741510;
		private const int renFdsQuitNormal = 0;
		private const int renFdsQuitMap = 128;
		
		// Wird benötigt um Process::Responding zu überprüfen.
		private System.Threading.Thread thread;
		
		// Wird als "Ren Dedicated Server" benutzt.
		private System.Diagnostics.Process renFds;
		
		public Program(string[] args) {
			// Initialisiere Process
			renFds = new System.Diagnostics.Process();
			renFds.StartInfo.FileName = "server.dat";
			renFds.StartInfo.UseShellExecute = false;
			foreach(string arg in args) {
				renFds.StartInfo.ArgumentList.Add(arg);
			}
			renFds.StartInfo.WorkingDirectory = System.IO.Directory.GetCurrentDirectory();
			
			// Initialisiere RenFDS
			StartFds();
			
			// Starte Thread
			this.thread = new System.Threading.Thread(this.PingFds);
			// As a foreground thread, it keeps the program alive after Main returns until the
			// watch loop ends.
			this.thread.Start();
		}
		
		private void PingFds() {
			while(true) {
				if(renFds.HasExited) {
					// Returning ends this loop, the only foreground thread, and with it the program.
					if(renFds.ExitCode == Program.renFdsQuitNormal) {
						// Beenden wenn via cmd "quit" eingegeben wurde
						return;
					} else if(renFds.ExitCode == Program.renFdsQuitMap) {
						// Beenden wenn auf dem Server eine map aufgerufen wurde
						return;
					} else if(renFds.ExitCode == Program.renFdsQuitForced) {
						// Beenden wenn via STRG+C oder Taskmanager das Programm beendet wurde
						return;
					}
					else {
						// RenFDS läuft nicht mehr. Neustarten.
						StartFds();
					}
				}
				
				if(!renFds.Responding) {
					// RenFDS lässt sich nicht mehr benutzen. Neustarten.
					renFds.Kill();
					StartFds();
				}
				
				System.Threading.Thread.Sleep (5000);
			}
		}
		
		private void StartFds() {
			// Every restart reuses this Process and its StartInfo, so file, arguments and
			// directory stay the same.
			renFds.Start();
		}
		
		private static void Main(string[] args) {
			new Program(args);
		}
	}
}
