/*
 * Holds an observable collection of app items, so adding or removing an item updates any bound
 * view.
 */
using System.Collections.ObjectModel;

namespace ZenraVel
{
    public class OutsideTunnelAppViewModal
    {
        public ObservableCollection<OutsideTunnelAppItem> BypassApps { get; set; } = new();
    }
}
