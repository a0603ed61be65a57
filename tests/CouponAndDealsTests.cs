using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using Xunit;
using static Launch;

/// <summary>Coupons, coupon details and deals, each from its own start.</summary>
public class CouponAndDealsTests
{
	const string Digits = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";

	[Fact]
	public void ACouponIsBuiltInBase62AndShiftedByThePhoneDigits ()
	{
		CouponGenerate coupon = new GameObject ("Coupon").AddComponent<CouponGenerate> ();
		string log = Logged (() => coupon.generateCoupon ("9876543210", 100));
		string day = Digits[DateTime.Today.Day].ToString (), month = Digits[DateTime.Today.Month].ToString ();
		// Game 100 takes two characters ("1c"), then vendor 10 ("A"), deal 60 ("y"), day and month.
		Assert.Contains ("##Torvirix %%% CouponCode = 1cAy" + day + month + "\n", log);
		string shifted = string.Concat (Regex.Matches (log, @"XXhuge code\[i\] = (.)").Select (m => m.Groups[1].Value));
		Assert.Equal ("AkH4" + Digits[DateTime.Today.Day + 5], shifted);
	}

	[Fact]
	public void APhoneNumberShorterThanTenCharactersThrows ()
	{
		CouponGenerate coupon = new GameObject ("Coupon").AddComponent<CouponGenerate> ();
		Assert.Throws<ArgumentOutOfRangeException> (() => coupon.generateCoupon ("98765", 5));
	}

	[Fact]
	public void CouponDetailsAreAppendedToOneStringAndReadBackSplit ()
	{
		CouponDetails.saveCouponDetailsToDisk ("A1", "2027-01-31", "Half off");
		CouponDetails.saveCouponDetailsToDisk ("B2", "2027-02-28", "Free fly");
		string details = null;
		string log = Logged (() => details = CouponDetails.getCouponDetailsFromDisk ());
		Assert.Equal ("A1,2027-01-31,Half off,B2,2027-02-28,Free fly", details);
		Assert.Contains ("values.Length = 6", log);
		Assert.Contains ("&*() B2 ,i= 3", log);
	}

	[Fact]
	public void DealsAreDownloadedSavedThenReadAndLoggedOneLineEach ()
	{
		Directory.CreateDirectory ("/Users/devuser/DalriZa");
		File.Delete ("/Users/devuser/DalriZa/yourtextfile.txt");
		File.WriteAllText ("/Users/devuser/DalriZa/dealsJson.txt",
			"{\"movies\": [{\"Deal\": \"50%\", \"Vendor\": \"Pond\", \"Details\": \"Half off\"}, {\"Deal\": \"2x1\", \"Vendor\": \"Reed\", \"Details\": \"Two flies\"}]}");
		string log = Logged (() => {
			new GameObject ("Deals").AddComponent<GetNewDeals> ();
			for (int i = 0; i < 3000 && !File.Exists ("/Users/devuser/DalriZa/yourtextfile.txt"); i++) {
				Engine.Frame ();
				Thread.Sleep (10);
			}
			for (int i = 0; i < 200; i++)
				Engine.Frame ();
		});
		Assert.True (File.Exists ("/Users/devuser/DalriZa/yourtextfile.txt"));
		Assert.Contains ("tweet: 50% : Pond : Half off", log);
		Assert.Contains ("tweet: 2x1 : Reed : Two flies", log);
	}
}
