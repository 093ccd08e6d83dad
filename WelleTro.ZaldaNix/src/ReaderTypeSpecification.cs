namespace WelleTro.ZaldaNix
{
  /// <summary>
  /// This describes what one reader model supports. It is immutable once constructed.
  /// </summary>
  internal class ReaderTypeSpecification
  {
    private ReaderType readerType;
    /// <summary>
    /// The Product Flag from the Iso14443a/b Request responce.
    /// </summary>
    private int productFlag;
    private ReaderGroup readerGroup;

    /// <summary>
    /// If the <see cref="Reader"/> has a reading mode switch this flag is <c>true</c>.
    /// </summary>
    private bool hasReadingMode;

    /// <summary>
    /// If the <see cref="Reader"/> has a sorter this flag is <c>true</c>.
    /// </summary>
    private bool hasSorter;

    /// <summary>
    /// If the <see cref="Reader"/> has to select the payable software manually.
    /// </summary>
    private bool multiPayableSoftware;

    public ReaderType ReaderType
    {
      get { return readerType; }
    }
    public int ProductFlag
    {
      get { return productFlag; }
    }
    public ReaderGroup ReaderGroup
    {
      get { return readerGroup; }
    }

    public bool MultiPayableSoftware
    {
      get { return multiPayableSoftware; }
    }

    public bool HasReadingMode
    {
      get { return hasReadingMode; }
    }
    public bool HasSorter
    {
      get { return hasSorter; }
    }

    /// <summary>
    /// The parameter order differs from the assignment order, so callers must pass
    /// multiPayableSoftware before hasReadingMode.
    /// </summary>
    public ReaderTypeSpecification(ReaderType readerType,
                                   int productFlag,
                                   ReaderGroup readerGroup,
                                   bool multiPayableSoftware,
                                   bool hasReadingMode,
                                   bool hasSorter)
    {
      this.readerType = readerType;
      this.productFlag = productFlag;
      this.readerGroup = readerGroup;
      this.hasReadingMode = hasReadingMode;
      this.hasSorter = hasSorter;
      this.multiPayableSoftware = multiPayableSoftware;
    }

    /// <summary>
    /// For models without extra features, reading mode, sorter and manual payment-software
    /// selection all default to false.
    /// </summary>
    public ReaderTypeSpecification(ReaderType readerType,
                                   int productFlag,
                                   ReaderGroup readerGroup)
    {
      this.readerType = readerType;
      this.productFlag = productFlag;
      this.readerGroup = readerGroup;
      this.hasReadingMode = false;
      this.hasSorter = false;
      this.multiPayableSoftware = false;

    }
  }
}
