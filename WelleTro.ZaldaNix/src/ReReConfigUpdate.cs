
namespace WelleTro.ZaldaNix
{
  internal class ReReConfigUpdate
  {
    public ReReConfigUpdate()
    {
    }

    public void UpdateConfigFile()
    {
      // The file name is resolved by IniFile.
      IniFile ini = new IniFile("PeReConfig.cci");
    }
  }
}
