using System;
using System.Security.Cryptography;
using System.Text;

// PASSWORD_L: one-way forms (SHA-256, upper-case hex) only; nothing here turns a stored value back into what was typed
public static class password_l {
	// pwd32_s: stored check of the setup password (last field of <server>_<system>.I, set by its reader); "" = none
	public static string pwd32_s = "";
	private static string hash_s(string s_si, int length_ii) {
		return BitConverter.ToString(SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(s_si))).Replace("-", "").Substring(0, length_ii);
	}
	// person password: 16 characters, as ZZZZZZ_PASSWORD (char 16) keeps it
	public static string pwd_s(string person_si, string setup_si, string password_si) {
		return hash_s(person_si + "\t" + setup_si + "\t" + password_si, 16);
	}
	// DB password: "IN" gives the stored form (16 hex of SHA-256 of what was typed); "OUT" yields the DB login password, which is the stored value itself
	public static string pwddb_s(string value_si, string key_si, z_l z_ni, string in_out_si) {
		return "IN" == in_out_si ? hash_s(value_si, 16) : value_si;
	}
	// setup password: its stored check (32 hex), and "OK" when a password matches it
	public static string pwd32set_s(string password_si, z_l z_ni) {
		return hash_s(z_ni.system_s + "\t" + password_si, 32);
	}
	public static string pwd64_s(string password_si, z_l z_ni) {
		return pwd32set_s(password_si, z_ni) == pwd32_s ? "OK" : "NG";
	}
}
