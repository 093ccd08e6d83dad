namespace WelleTro.ZaldaNix
{
    using System.Drawing;

    /// <summary>
    /// Represents one display item in the reader type selction control
    /// </summary>
    public class DisplayItem
    {
        private string displayValue;
        private string internalValue;
        private Icon displayIcon;
        private Icon displayDisconnectIcon;
        private string displayDisconnectValue;

        /// <summary>
        /// Constructs a new instance of the <c>DisplayItem</c> class
        /// </summary>
        /// <param name="internalValue">The internal value, should be a unique identifier</param>
        /// <param name="displayValue">The display value, presented to end suer as string</param>
        /// <param name="displayIcon">The display icon</param>
        /// <param name="displayDisconnectIcon">The display icon of none connected state</param>
        /// <param name="displayDisconnectValue">the display text when no reader is connected</param>
        public DisplayItem(string internalValue, string displayValue, Icon displayIcon, Icon displayDisconnectIcon, string displayDisconnectValue)
        {
            this.internalValue = internalValue;
            this.displayValue = displayValue;
            this.displayIcon = displayIcon;
            this.displayDisconnectIcon = displayDisconnectIcon;
            this.displayDisconnectValue = displayDisconnectValue;
        }

        /// <summary>
        /// Gets the internal value
        /// </summary>
        public string InternalValue
        {
            get { return this.internalValue; }
        }

        /// <summary>
        /// Gets the display value.
        /// </summary>
        public string DisplayValue
        {
            get { return this.displayValue; }
        }

        /// <summary>
        /// Gets the display icon
        /// </summary>
        public Icon DisplayIcon
        {
            get{ return this.displayIcon; }
        }

        /// <summary>
        /// Gets the display disconnect icon.
        /// </summary>
        public Icon DisplayDisconnectIcon
        {
            get { return this.displayDisconnectIcon; }
        }

        /// <summary>
        /// Gets the display disconnect value
        /// </summary>
        public string DisplayDisconnectValue
        {
            get { return this.displayDisconnectValue; }
        }

        /// <summary>
        /// Formats the <c>DisplayItem</c> obejct into a string representation
        /// </summary>
        /// <returns>A string that represents the current object</returns>
        public override string ToString()
        {
            // The picker shows this text for connected readers, so it must be the connected label
            // rather than the disconnect text.
            return this.displayValue;
        }
    }
}
