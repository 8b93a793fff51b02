/*
 * Runs the daily scripts given an access string, and separately runs a Qci end-date notification
 * script.
 */
namespace COPOSWeb.Repository.Interface
{
    public interface IDailyScriptService
    {
        void RunDailyScripts(string accessString);
        void QciEndDateNotificationScript();
    }
}
