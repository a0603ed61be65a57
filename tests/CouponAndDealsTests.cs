/*
 * Checks coupon generation, the saved coupon details and the deals download by calling the game's
 * components in this process and reading what they print through Logged. The deals test sends the
 * download through a proxy on this machine, then steps engine frames until the deals file appears.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;
using static Launch;

/// <summary>Coupons, coupon details and deals, each from its own start.</summary>
public class CouponAndDealsTests
{
	const string Digits = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";

	[Fact]
	public void ACouponIsBuiltInBase62AndShiftedByThePhoneDigitsAnewOnEachCall ()
	{
		CouponGenerate coupon = new GameObject ("Coupon").AddComponent<CouponGenerate> ();
		// Worked through: 100 is "1c" in these digits (1×62+38), so 1+9 gives "A" and 38+8 gives
		// "k"; vendor "A" is 10+7, giving "H"; deal "y" is 60+6, or 66, which wraps past 62 to
		// "4". The day digit is offset by 5, so day 31 reads index 36.
		string day = Digits[DateTime.Today.Day + 5].ToString (), month = Digits[DateTime.Today.Month].ToString ();
		// Game 100 ("1c"), vendor 10 ("A"), deal 60 ("y") and the day, shifted by 9, 8, 7, 6 and 5; then the month.
		for (int call = 0; call < 2; call++)
			Assert.Contains ("##Torvirix %%% CouponCode = AkH4" + day + month + "\n", Logged (() => coupon.generateCoupon ("9876543210", 100)));
	}

	[Fact]
	public void APhoneNumberShorterThanTenCharactersThrows ()
	{
		CouponGenerate coupon = new GameObject ("Coupon").AddComponent<CouponGenerate> ();
		// With only five characters, generation is expected to fail with an index error rather
		// than produce a code.
		Assert.Throws<ArgumentOutOfRangeException> (() => coupon.generateCoupon ("98765", 5));
	}

	[Fact]
	public void CouponDetailsAreAppendedToOneStringAndReadBackSplit ()
	{
		// Both saves go to the prefs file that the module initializer set for this process, and
		// each adds three comma-separated fields.
		CouponDetails.saveCouponDetailsToDisk ("A1", "2027-01-31", "Half off");
		CouponDetails.saveCouponDetailsToDisk ("B2", "2027-02-28", "Free fly");
		string details = null;
		string log = Logged (() => details = CouponDetails.getCouponDetailsFromDisk ());
		Assert.Equal ("A1,2027-01-31,Half off,B2,2027-02-28,Free fly", details);
		Assert.Contains ("values.Length = 6", log);
		// The second code sits at index 3 because each saved coupon takes three slots.
		Assert.Contains ("&*() B2 ,i= 3", log);
	}

	[Fact]
	public async Task DealsAreDownloadedSavedThenReadAndLoggedOneLineEach ()
	{
		const string deals = "{\"movies\": [{\"Deal\": \"50%\", \"Vendor\": \"Pond\", \"Details\": \"Half off\"}, {\"Deal\": \"2x1\", \"Vendor\": \"Reed\", \"Details\": \"Two flies\"}]}";
		Directory.CreateDirectory ("/Users/devuser/DalriZa");
		File.Delete ("/Users/devuser/DalriZa/dealsJson.txt");
		// The download goes through a proxy on this machine that answers with the deals.
		var proxy = new TcpListener (IPAddress.Loopback, 0);
		proxy.Start ();
		Environment.SetEnvironmentVariable ("http_proxy", "http://127.0.0.1:" + ((IPEndPoint)proxy.LocalEndpoint).Port);
		Task<string> request = Task.Run (() => {
			using (TcpClient client = proxy.AcceptTcpClient ()) {
				var reader = new StreamReader (client.GetStream ());
				string first = reader.ReadLine ();
				// Reads the headers up to the blank line, so the reply is written only after the
				// whole request has been read.
				while (!string.IsNullOrEmpty (reader.ReadLine ())) { }
				// Content-Length uses the string length, which equals the byte count because the
				// deals text is plain ASCII.
				client.GetStream ().Write (Encoding.UTF8.GetBytes ("HTTP/1.1 200 OK\r\nContent-Length: " + deals.Length + "\r\nConnection: close\r\n\r\n" + deals));
				return first;
			}
		});
		string log = Logged (() => {
			new GameObject ("Deals").AddComponent<GetNewDeals> ();
			// Because the file was deleted beforehand, its appearance is the signal; 3000 frames
			// with 10 ms sleeps cap the wait near 30 seconds.
			for (int i = 0; i < 3000 && !File.Exists ("/Users/devuser/DalriZa/dealsJson.txt"); i++) {
				Engine.Frame ();
				Thread.Sleep (10);
			}
		});
		// The proxy setting is cleared before the assertions, so a failed check leaves no proxy
		// behind for later tests.
		Environment.SetEnvironmentVariable ("http_proxy", null);
		proxy.Stop ();
		// Through a proxy, the request line carries the absolute URL, so the check matches GET
		// followed by the full address.
		Assert.StartsWith ("GET http://api.rottentomatoes.com/api/public/v1.0/movies.json", await request);
		Assert.Equal (deals, File.ReadAllText ("/Users/devuser/DalriZa/dealsJson.txt"));
		Assert.Contains ("tweet: 50% : Pond : Half off", log);
		Assert.Contains ("tweet: 2x1 : Reed : Two flies", log);
	}
}
