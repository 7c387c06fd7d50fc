/*
 * Drives an LED strip over a serial port by writing one-character commands, each as its own line.
 * Start opens COM plus portNumber (COM4 by default) at 9600 baud, 8N1, and powers the strip on.
 * OnDisable powers it off and closes the port, and OnEnable reopens it. One power character serves
 * for both on and off, so isLighted has to match the strip's real state. The coroutines play timed
 * colour sequences between power on and off.
 */
using System.IO.Ports;
using System.Collections;
using UnityEngine;

namespace Lormerex {
	public class ArduinoLedStrip : MonoBehaviour {
		public int portNumber = 4;
		public bool isOpen = false;
		public bool isLighted = false;
		SerialPort _serialPort = new SerialPort ();


		const char CHAR_POWER = 'p';
		const char CHAR_RED = 'r';
		const char CHAR_GREEN = 'g';
		const char CHAR_BLUE = 'b';

		const char CHAR_RED_M = 'R';
		const char CHAR_GREEN_M = 'G';
		const char CHAR_BLUE_M = 'B';

		const char CHAR_WHITE = 'w';
		const char CHAR_WHITE_M = 'W';

		void Start() {
			this._serialPort = new SerialPort("COM" + this.portNumber.ToString(),9600, Parity.None, 8, StopBits.One);
			this._serialPort.Open();
			// isOpen stays true after OnDisable closes the port, so it marks that Start has run.
			this.isOpen = this._serialPort.IsOpen;
			this.setLighted (true);
		}
		/// <summary>
		/// Reopens the port that OnDisable closed, once Start has opened it, and powers the strip on.
		/// </summary>
		void OnEnable() {
			if (this.isOpen && !this._serialPort.IsOpen) {
				this._serialPort.Open();
				this.setLighted (true);
			}
		}
		void OnDisable() {
			// Power off must go out before Close, because sendChar drops anything written to a
			// closed port.
			this.setLighted (false);
			if (this._serialPort != null && this._serialPort.IsOpen) {
				this._serialPort.Close ();
			}
		}

		public void sendChar(char str) {
			if (this._serialPort == null || !this._serialPort.IsOpen) {
				return;
			}
			this._serialPort.WriteLine (str.ToString());
		}

		void setLighted(bool n) {
			// Sends the power character only on a real change, so calling setLighted(true) twice
			// sends it once.
			if (this.isLighted != n) {
				this.sendChar (CHAR_POWER);
			} 
			this.isLighted = n;
		}

		IEnumerator routLight(float time) {
			WaitForSeconds wait = new WaitForSeconds (time);

			this.setLighted (true);

			this.sendChar (CHAR_RED);
			yield return wait;
			this.sendChar (CHAR_BLUE);
			yield return wait;
			this.sendChar (CHAR_RED);
			yield return wait;
			this.sendChar (CHAR_BLUE);
			yield return wait;

			this.setLighted (false);
		}

		IEnumerator routLightKill(float time) {
			WaitForSeconds wait = new WaitForSeconds (time);

			this.setLighted (true);

			this.sendChar (CHAR_RED);
			yield return wait;
			this.sendChar (CHAR_RED_M);
			yield return wait;
			this.sendChar (CHAR_RED);
			yield return wait;

			this.setLighted (false);
		}
			
		IEnumerator routLight (float time, char str) {
			yield return new WaitForSeconds (time);
			this.sendChar (str);
		
		}

}
}
