/*
 * Extension helpers on bool? that treat null as false: IsNullOrFalse is true for null or false,
 * and IsTrue is true only for a true value.
 */
namespace COPOSWeb.ExtensionMethods
{
    public static class NullableBoolExtension
    {
        public static bool IsNullOrFalse(this bool? val)
        {
            if (val == false || !val.HasValue) return true;
            return false;
        }
        public static bool IsTrue(this bool? val)
        {
            if (val.GetValueOrDefault()) return true;
            return false;
        }
    }
}
