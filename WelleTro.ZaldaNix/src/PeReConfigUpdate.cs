
namespace WelleTro.ZaldaNix
{
  internal class PeReConfigUpdate
  {
    public PeReConfigUpdate()
    {
    }

    public void UpdateConfigFile()
    {
      // The file name is resolved by IniFile.
      IniFile ini = new IniFile("PeReConfig.cci");
    }
  }
}
