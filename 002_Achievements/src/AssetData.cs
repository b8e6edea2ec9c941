/// <summary>
/// Subclasses switch their data to iPhone or iPad, standard or Retina.
/// </summary>
public abstract class AssetData {
  public abstract void SetToIPhone();

  public abstract void SetToIPhoneRetina();

  public abstract void SetToIPad();

  public abstract void SetToIPadRetina();
}
