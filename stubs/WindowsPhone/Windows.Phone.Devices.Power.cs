// Stand-in for Windows Phone 8's battery API: the charge is 100% until the host sets it.
namespace Windows.Phone.Devices.Power
{
    public sealed class Battery
    {
        private static readonly Battery Default = new Battery();

        public static Battery GetDefault()
        {
            return Default;
        }

        public int RemainingChargePercent { get; internal set; } = 100;
    }
}
