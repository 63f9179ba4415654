// Stand-ins for the host platform's annotations, component attributes, zones and component container.
using System;

namespace JetBrains.Annotations
{
  public class NotNullAttribute : Attribute {}
  public class CanBeNullAttribute : Attribute {}
  public class UsedImplicitlyAttribute : Attribute {}
}

namespace JetBrains.Application
{
  public class ShellComponentAttribute : Attribute
  {
    public ShellComponentAttribute() {}
    public ShellComponentAttribute(Parts.Instantiation instantiation) {}
  }
}

namespace JetBrains.Application.Parts
{
  public enum Instantiation { ProfileAutodetected, DemandAnyThreadSafe }
}

namespace JetBrains.Application.Components
{
  public interface IComponentContainer {}

  /// <summary>
  /// Holds only a name, which ToString returns; it creates and resolves no components, unlike the
  /// platform's container.
  /// </summary>
  public class ComponentContainer : IComponentContainer
  {
    private readonly string myName;
    public ComponentContainer(string name) => myName = name;
    public override string ToString() => myName;
  }
}

namespace JetBrains.Application.BuildScript.Application.Zones
{
  public class ZoneMarkerAttribute : Attribute
  {
    public ZoneMarkerAttribute() {}
    public ZoneMarkerAttribute(Type zone) {}
  }

  public interface IRequire<T> {}
  public interface IInternalVisibilityZone {}
  public interface IWpfUIEnvZone : Common.UI.Controls.Zones.IControlsZone {}
}

namespace JetBrains.Common.UI.Controls.Zones
{
  public interface IControlsZone {}
}

namespace JetBrains.Common.UI.WPF.Zones
{
  public interface IWpfZone {}
}

namespace JetBrains.Common.UI.Shell.Standalone.Zones
{
  public interface IStandaloneTabWellWpfUIEnvZone : Application.BuildScript.Application.Zones.IWpfUIEnvZone, WPF.Zones.IWpfZone {}
}

namespace JetBrains.Common.Util.Shell
{
  public interface IDotCommonSharedZone {}
}

namespace JetBrains.Common.Util.Shell.Remoting.Zones
{
  public interface ILocalSideZone {}
}
