/*
 * Holds a coupon's code, expiry date and details as strings and joins them into one labelled line.
 */
using UnityEngine;

 public class Coupon
    {
        public string CouponCode { get; set; }
        public string ExpiryDate { get; set; }
        public string Details { get; set; }

        public override string ToString()
        {
            return "CouponCode: " + CouponCode + "   ExpiryDate: " + ExpiryDate + "  Details: " + Details;
        }
    }
