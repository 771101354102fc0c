/*
 * Static string codes for social-action and daily-login promotions. Each LOGIN_DAILY field's code
 * ends with the same day count as its name.
 */
namespace Syrevia
{
    public class PromotionCode
    {
        public static string FB_INVITE = "DRATANIX-GAME-PROM-FB-INVITE";
        public static string FB_SHARE = "DRATANIX-GAME-PROM-FB-SHARE";
        public static string FB_LIKE = "DRATANIX-GAME-PROM-FB-LIKE";
        public static string RARE_APP = "DRATANIX-GAME-PROM-RATE-APP";

        public static string LOGIN_DAILY_1 = "DRATANIX-GAME-PROM-LOGIN-DAILY-1DAY";
        public static string LOGIN_DAILY_3 = "DRATANIX-GAME-PROM-LOGIN-DAILY-3DAYS";
        public static string LOGIN_DAILY_7 = "DRATANIX-GAME-PROM-LOGIN-DAILY-7DAYS";
        public static string LOGIN_DAILY_15 = "DRATANIX-GAME-PROM-LOGIN-DAILY-15DAYS";
        public static string LOGIN_DAILY_30 = "DRATANIX-GAME-PROM-LOGIN-DAILY-30DAYS";
    }
}
