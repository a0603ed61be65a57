/*
 * Keeps all saved coupons in one PlayerPrefs string under CouponDetails as comma-separated code,
 * date and details triples; saving appends a triple, reading returns the whole string after
 * logging its fields.
 */
using System;
using UnityEngine;

public class CouponDetails : MonoBehaviour
{
    void Start() { }

    public static void saveCouponDetailsToDisk(string coupon, string date, string details)
    {
        string CouponDetailsString = PlayerPrefs.GetString("CouponDetails");

        // A missing key reads as empty, so the first triple gets no leading comma.
        if (CouponDetailsString.Length > 0)
        {
            PlayerPrefs.SetString("CouponDetails", CouponDetailsString + "," + coupon + "," + date + "," + details);
        }
        else
        {
            PlayerPrefs.SetString("CouponDetails", coupon + "," + date + "," + details);
        }

        PlayerPrefs.Save();
    }

    public static String getCouponDetailsFromDisk()
    {
        string CouponDetailsString = PlayerPrefs.GetString("CouponDetails");
        parseCouponDetails(CouponDetailsString);
        return CouponDetailsString;
    }

    private static void parseCouponDetails(string details)
    {
        string[] values = details.Split(new char[] { ',' });

        Logger.Log("values.Length = " + values.Length);

        // Logs at most nine fields, the first three triples.
        for (int counter = 0; counter < 9 && counter < values.Length; counter++)
        {
            Logger.Log("&*() " + values[counter] + " ,i= " + counter);
        }

        // Index 7 is the second field of the third triple, its date.
        if (values.Length > 7)
        {
            Logger.Log(" 9th Val " + values[7]);
        }
    }

    // Update is called once per frame
    void Update() { }

}
