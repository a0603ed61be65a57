using System;
using System.Text;
using UnityEngine;


public class CouponGenerate : MonoBehaviour
{
    private string couponCode = string.Empty;
    private int BASE = 62;
    private string phoneNumber = "0123456789";

    private static string TAG = "##Torvirix";

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// Order is fixed: game, vendor, deal, date. With codes up to 61 that is five characters, which
    /// xorIt reads; mobNo needs at least ten characters, the first five digits, or xorIt throws.
    /// </summary>
    public void generateCoupon(string mobNo, int gameCode)
    {
        Logger.Log("##Torvirix generateCoupon");
        phoneNumber = mobNo;
        couponCode = string.Empty;
        appendGameCode(gameCode);
        appendVendorCode(10);
        appendDealCode(60);
        appendDateToCoupon();
        xorIt(couponCode, phoneNumber);
        Logger.Log(TAG + " %%% CouponCode = " + couponCode);
    }

    private void appendGameCode(int gameCode)
    {
        string res = convertToAlphaNumeric(gameCode, BASE);

        // Codes above 61 take two base-62 digits, e.g. 100 gives "1c".
        if (gameCode <= 61)
        {
            couponCode += res.Substring(0, 1);
        }
        else
        {
            couponCode += res.Substring(0, 1);
            couponCode += res.Substring(1, 1);
        }
    }

    private void appendVendorCode(int vendorCode)
    {
        string res = convertToAlphaNumeric(vendorCode, BASE);

        if (vendorCode <= 61)
        {
            couponCode += res.Substring(0, 1);
        }
        else
        {
            couponCode += res.Substring(0, 1);
            couponCode += res.Substring(1, 1);
        }
    }

    private void appendDealCode(int dealCode)
    {
        string res = convertToAlphaNumeric(dealCode, BASE);

        if (dealCode <= 61)
        {
            couponCode += res.Substring(0, 1);
        }
        else
        {
            couponCode += res.Substring(0, 1);
            couponCode += res.Substring(1, 1);
        }
    }

    /// <summary>
    /// Day 1–31 and month 1–12 are each a single base-62 digit, so this adds two characters; day
    /// 25, month 12 gives "PC".
    /// </summary>
    private string appendDateToCoupon()
    {
        int day = getDay();
        int month = getMonth();
        string res = convertToAlphaNumeric(day, BASE);
        res += convertToAlphaNumeric(month, BASE).Substring(0, 1);
        couponCode += res;
        return res;
    }

    private int getMonth()
    {
        return DateTime.Today.Month;
    }

    private int getDay()
    {
        return DateTime.Today.Day;
    }

    /// <summary>
    /// Builds digits most significant first; zero gives "0" and a negative number gives an empty
    /// string.
    /// </summary>
    private string convertToAlphaNumeric(int number, int Base)
    {
        string chars
            = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";
        string res = string.Empty;

        if (number == 0)
        {
            res = "0";
        }

        while (number > 0)
        {

            res = chars.Substring(number % Base, 1) + res;

            number = number / Base;
        }

        return res;
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Shifts each of the first five code characters forward by the matching phone digit, wrapping
    /// at 62: 'y' (60) plus 5 gives 65 - 62 = 3, so '3'. The shifted characters, followed by any
    /// beyond the fifth, become the coupon code.
    /// </summary>
    public void xorIt(String code, String key)
    {
        StringBuilder Gencode = new StringBuilder();

        String Key1 = key.Substring(0, 5);
        String Key2 = key.Substring(5, 5);

        Logger.Log("@@HOPE key = " + key + ", Key1= " + Key1 + " ,key2= " + Key2);

        const string chars
          = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";

        int Base = chars.Length;

        Logger.Log("@@HOPE Length = " + Base);

        int x, y;

        for (int i = 0; i < 5; i++)
        {
            x = Int32.Parse(Key1[i].ToString());
            y = chars.IndexOf(code[i]);

            Logger.Log("@@HOPE i = " + i + " , x = " + x + " , y = " + y);

            // With x at most 9 and y at most 61, one subtraction of 62 wraps into range.
            if ((x + y) < Base)
            {
                Gencode.Append(chars.Substring(y + x, 1));
            }
            else
            {
                Gencode.Append(chars.Substring(y + x - Base, 1));
            }
            Logger.Log("XXhuge code[i] = " + Gencode[i]);
        }
        couponCode = Gencode + code.Substring(5);
    }
}
