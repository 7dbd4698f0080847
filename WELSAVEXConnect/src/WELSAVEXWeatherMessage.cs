/*
 * Holds one weather record: an id, a day, low, high and current temperatures and a display code.
 * All of them are kept as strings, with no parsing or checking, and each is read and written
 * through its own property.
 */
namespace WELSAVEX
{
    #region public class WELSAVEXWeatherMessage
    public class WELSAVEXWeatherMessage
    {
        string weatherId;
        string day;
        string tempLow;
        string tempHigh;
        string displayCode;
        string tempCurrent;

        /// <summary>
        /// Every field stays null until its property is set.
        /// </summary>
        public WELSAVEXWeatherMessage()
        { }

        public string WeatherId
        {
            get { return weatherId; }
            set { weatherId = value; }
        }

        public string Day
        {
            get { return day; }
            set { day = value; }
        }

        public string TemperatureLow
        {
            get { return tempLow; }
            set { tempLow = value; }
        }

        public string TemperatureHigh
        {
            get { return tempHigh; }
            set { tempHigh = value; }
        }

        public string DisplayCode
        {
            get { return displayCode; }
            set { displayCode = value; }
        }

        public string TemperatureCurrent
        {
            get { return tempCurrent; }
            set { tempCurrent = value; }
        }
    }
    #endregion
}
