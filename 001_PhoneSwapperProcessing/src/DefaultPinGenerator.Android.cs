/*
 * Produces random PINs, six characters by default, from a 32-character alphabet. It reads one
 * cryptographically random byte per character and maps it into the alphabet by modulo.
 */
using System;
using System.Linq;
using System.Security.Cryptography;

namespace PhoneSwapper.Processing {
	public class DefaultPinGenerator : IPinGenerator{
		private const int DefaultPinLength = 6;
		/// <summary>
		/// I, O, 0 and 1 are left out, so the combined alphabet has 24 letters plus 8 digits, for
		/// 32 characters in total.
		/// </summary>
		private const string AvailableLetters = "ABCDEFGHJKLMNPQRSTUVWXYZ";
		private const string AvailableDigits = "23456789";
		private const string AvailableCharacters = AvailableLetters + AvailableDigits;

		public string GeneratePIN() {
			return GeneratePIN(DefaultPinLength);
		}

		protected string GeneratePIN(int pinLength) {
			if (pinLength < 1)
				throw new ArgumentOutOfRangeException("pinLength");
			using (var rng = RandomNumberGenerator.Create()) {
				var randomBytes = new byte[pinLength];
				// Each byte maps to AvailableCharacters[b % 32]; for example, byte 200 gives index
				// 8 ('J') and byte 250 gives index 26 ('4').
				rng.GetBytes(randomBytes);
				// 256 is a multiple of the alphabet size (32), so the modulo is unbiased
				return new string((from b in randomBytes
				                   select AvailableCharacters[b % AvailableCharacters.Length]).ToArray());
			}
		}
	}
}
