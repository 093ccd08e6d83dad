namespace WelleTro.ZaldaNix
{
    using System;

    /// <summary>
    /// Represents one item in the KreditorImageCombobox
    /// </summary>
    public class KreditorItem
    {
        #region Public properties

        public Kreditor KreditorValue
        {
            get 
            { 
                return this.kreditorValue; 
            }
        }

        public string KreditorName
        {
            get
            {
                return this.kreditorName;
            }
        }

        /// <summary>
        /// The id is the only mutable field and can be reassigned after the item is built.
        /// </summary>
        public int ComboBoxId
        {
            get
            {
                return this.comboBoxId;
            }
            set
            {
                this.comboBoxId = value;
            }
        }

        #endregion

        private string kreditorName = String.Empty;
        private Kreditor kreditorValue;
        private int comboBoxId;

        /// <summary>
        /// Constructs a new instance of the <c>KreditorItem</c> class
        /// </summary>
        /// <param name="kreditorValue"></param>
        /// <param name="kreditorName"></param>
        /// <param name="comboBoxId"></param>
        public KreditorItem(Kreditor kreditorValue, string kreditorName, int comboBoxId)
        {
            this.kreditorValue = kreditorValue;
            this.kreditorName = kreditorName;
            this.comboBoxId = comboBoxId;
        }

        #region KreditorItem methods

        /// <summary>
        /// Formats the <c>KreditorItem</c> obejct into a string representation
        /// </summary>
        /// <returns>A string that represents the current object</returns>
        public override string ToString()
        {
            return this.kreditorName;
        }

        #endregion
    }
}
