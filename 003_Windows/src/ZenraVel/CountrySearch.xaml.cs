/*
 * Builds a searchable country and city list of VPN servers for a page, and saves the server the
 * user picks into the app settings. The constructor turns each server group from ServersManager
 * into a Country with distinct city names. It keeps a separate snapshot in _originalCountries and
 * starts an asynchronous fill of each city's server list from the API. Search rebuilds
 * ViewModel.Countries from that snapshot and ClearFilter restores it, while _flatCities is rebuilt
 * from ViewModel.Countries whenever that collection changes. Clicking a server finds its parent
 * country and city, updates the view model and the static CurrentCountryCode, and persists the
 * choice, raising OnServerChanging true before and false after.
 */
using CommunityToolkit.WinUI;
using ZenraVel.Lib;
using ZenraVel.Models;
using ZenraVel.Models.Api;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Windows.Foundation;

namespace ZenraVel
{
    public sealed partial class CountrySearch : Page
    {
        /// <summary>
        /// Binding helper that compares by reference, so a Country rebuilt by search or ClearFilter
        /// with the same values as the selected one counts as different and yields Collapsed.
        /// </summary>
        public static Visibility EqualsToVisibility(Country item, Country selected) =>
   ReferenceEquals(item, selected) ? Visibility.Visible : Visibility.Collapsed;

        /// <summary>
        /// Only the exact empty string gives Visible; null or whitespace give Collapsed.
        /// </summary>
        public static Visibility EmptyToVisibility(string countryId) => countryId == "" ? Visibility.Visible : Visibility.Collapsed;

        /// <summary>
        /// Set to the newest instance in the constructor, so creating a second page replaces it.
        /// </summary>
        public static CountrySearch Current { get; private set; }

        public CountryListViewModel ViewModel { get; }

        /// <summary>
        /// Raised with true before a server choice is processed and with false from a finally block
        /// afterwards, even when saving fails.
        /// </summary>
        public event Action<bool> OnServerChanging;

        /// <summary>
        /// Static, so it is shared by all instances; ServerButton_Click overwrites it only when a
        /// parent country was found.
        /// </summary>
        public static string? CurrentCountryCode;



        // Flattened per-country/per-city list
        private readonly System.Collections.Generic.List<(Country country, City city)> _flatCities
            = new System.Collections.Generic.List<(Country, City)>();

        public CountrySearch()
        {
            this.InitializeComponent();
            Current = this;
            ViewModel = new CountryListViewModel();

            this.Loaded += CountrySearch_Loaded;

            // Group order sets list order. The country code comes from the first server's
            // CountryCode; only a null value falls back to the upper-cased FlagKey, so an empty
            // code from a server is kept as is.
            ViewModel.Countries.Clear();
            foreach (var group in ServersManager.Instance.ServerGroups)
            {
                // pick a country code source:
                // 1) from a server's CountryCode (if you have it), or
                // 2) fall back to FlagKey normalized to uppercase.
                var representativeServer = group.Servers.FirstOrDefault();
                string? repCode = representativeServer?.CountryCode;
                if (repCode == null)
                    repCode = (group.FlagKey ?? string.Empty).ToUpperInvariant();

                string cc = repCode;

                // Build cities EXCLUDING whitespace-only names
                var cities = group.Servers
                    .Select(s => s.City)
                    .Where(cn => !string.IsNullOrWhiteSpace(cn))
                    .Distinct(StringComparer.OrdinalIgnoreCase)
                    .Select(cn => new City { CityName = cn! })
                    .ToList();

                // Cities hold only names here, and case-insensitive Distinct keeps the first
                // spelling seen ("Berlin" and "berlin" give one City "Berlin"). ServerList is
                // filled later by PopulateServersIntoCities.
                ViewModel.Countries.Add(new Country
                {
                    CountryName = group.CountryName,
                    CountryCode = cc,                  // e.g., "DE" or "FR"
                    FlagIcon = BuildFlagIconUri(group.FlagKey),
                    Cities = cities
                });
            }

            // Not awaited: the method is async void, so it returns at its first await and the
            // constructor copies the countries before server lists arrive. The copies below share
            // the same City objects, so server lists filled later also show up in
            // _originalCountries.
            PopulateServersIntoCities();

            // Copy original countries with their city lists
            _originalCountries.Clear();
            foreach (var country in ViewModel.Countries)
            {
                var copy = new Country
                {
                    CountryName = country.CountryName,
                    CountryCode = country.CountryCode,
                    FlagIcon = country.FlagIcon,
                    Cities = country.Cities != null
                        ? new System.Collections.Generic.List<City>(country.Cities)
                        : new System.Collections.Generic.List<City>()
                };
                _originalCountries.Add(copy);
            }

            // Matches the saved preference with case-sensitive ==; with no match the selection
            // stays null.
            Country? selectedCountry = ViewModel.Countries.FirstOrDefault(
                x => x.CountryCode == App.NorvoLixApp.Settings.PreferredServerCountry);

            if (selectedCountry != null)
            {
                ViewModel.SelectedCountry = selectedCountry;
            }

            // Built once here, then kept in step by the CollectionChanged handler, which is
            // attached last so the adds above do not trigger a rebuild for every item.
            RebuildFlatList();
            ViewModel.Countries.CollectionChanged += Countries_CollectionChanged;
        }

        private void CountrySearch_Loaded(object sender, RoutedEventArgs e)
        {
            // Ensure the selected country is visible on initial view
            CountryList.ScrollIntoView(ViewModel.SelectedCountry);
        }

        /// <summary>
        /// Fetches all servers, lets the mapper and ServersManager load their own data, then groups
        /// the fetched servers by normalized (Iso, City) and puts them into the matching cities.
        /// Any exception ends the method silently, leaving city lists as they were.
        /// </summary>
        private async void PopulateServersIntoCities()
        {
            try
            {
                List<VPNServer> servers = await ApiClientFactory.Default.GetAllServersAsync();
                Models.Api.ApiModelMapper.GetAvailableServers(servers);

                var manager = ServersManager.Instance;
                await manager.LoadServersFromApiAsync();
                await manager.GetServerStatisticsFromApiAsync();

                var serverAPIService = new NorvoLixServerAPI();

                // Example key: Iso " DE " with City "Frankfurt am Main" becomes ("de",
                // "frankfurtammain"). Servers missing either value are dropped. Country codes go
                // through the same Normalize, so an upper-case code or a code from the flag-key
                // fallback still matches.
                var serversByIso = servers
                    .Where(s => !string.IsNullOrWhiteSpace(s.Iso) && !string.IsNullOrWhiteSpace(s.City))
                    .GroupBy(s => (Iso: Normalize(s.Iso), City: Normalize(s.City)))
                    .ToDictionary(g => g.Key, g => g.ToList());

                foreach (var country in ViewModel.Countries)
                {
                    string countryCode = Normalize(country.CountryCode);

                    if (country.Cities == null) continue;

                    foreach (var city in country.Cities)
                    {
                        string cityName = Normalize(city.CityName);

                        // Cities without a matching key keep their current ServerList; a match
                        // replaces the list instead of appending to it.
                        if (serversByIso.TryGetValue((Iso: countryCode, City: cityName), out var serversList))
                        {
                            city.ServerList.Clear();
                            city.ServerList.AddRange(serversList);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void Countries_CollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Fires for every Clear and Add, so refilling n countries rebuilds the flat list n+1
            // times.
            RebuildFlatList();
        }

        /// <summary>
        /// The flat list mirrors the current ViewModel.Countries. During a search it holds only the
        /// filtered cities.
        /// </summary>
        public void RebuildFlatList()
        {
            // Countries with null Cities add nothing; pairs follow country order, then city order.
            _flatCities.Clear();
            foreach (var country in ViewModel.Countries)
            {
                if (country.Cities == null) continue;
                foreach (var city in country.Cities)
                {
                    _flatCities.Add((country, city));
                }
            }
        }

        // Optional helper if you want to expose flattened pairs
        public System.Collections.Generic.IReadOnlyList<(Country country, City city)> GetFlattened() => _flatCities.AsReadOnly();

        // Optional helper if you want strings like "Country - City"
        public System.Collections.Generic.List<string> GetFlattenedStrings(string separator = " - ")
            => _flatCities.Select(f => $"{f.country.CountryName}{separator}{f.city.CityName}").ToList();


        /// <summary>
        /// Selects the expanded country both on the ListView and on its containing ListViewItem,
        /// found by walking up the visual tree.
        /// </summary>
        private void Expander_Expanded(object sender, RoutedEventArgs e)
        {
            if (sender is Expander expander && expander.DataContext is Country country)
            {
                // Ensure the corresponding ListViewItem is selected so UI state stays in sync
                CountryList.SelectedItem = country;
                var listViewItem = expander.FindParent<ListViewItem>();
                if (listViewItem != null)
                {
                    listViewItem.IsSelected = true;
                }
            }
        }

        private void Expander_Expanding(Expander sender, ExpanderExpandingEventArgs args)
        {
            if (sender is Expander expander && expander.DataContext is Country country)
            {
                CountryList.SelectedItem = country;
            }
        }

        /// <summary>
        /// Collapsing also selects the country rather than clearing the selection.
        /// </summary>
        private void Expander_Collapsed_1(Expander sender, ExpanderCollapsedEventArgs args)
        {
            if (sender is Expander expander && expander.DataContext is Country country)
            {
                CountryList.SelectedItem = country;
            }
        }

        private void CityButton_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button btn && btn.DataContext is City city)
            {
                var parentExpander = btn.FindParent<Expander>();
                var parentCountry = parentExpander?.DataContext as Country;
            }
        }

        private async void ServerButton_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button btn && btn.DataContext is VPNServer server)
            {
                OnServerChanging?.Invoke(true);
                try
                {
                    // The country comes from the nearest Expander's data context, falling back to
                    // the ListView's selected item. The city is the first of its cities whose
                    // ServerList holds this server by reference or by Id.
                    Country? parentCountry = btn.FindParent<Expander>()?.DataContext as Country;
                    if (parentCountry == null)
                    {
                        if (CountryList.SelectedItem is Country expanderCountry)
                        {
                            parentCountry = expanderCountry;
                        }
                    }

                    City? parentCity = parentCountry?.Cities?.FirstOrDefault(c =>
                        c.ServerList.Contains(server) || c.ServerList.Any(s => s.Id == server.Id));

                    // A missing country or city keeps the previous selection instead of clearing
                    // it.
                    ViewModel.SelectedCountry = parentCountry ?? ViewModel.SelectedCountry;
                    ViewModel.SelectedCity = parentCity ?? ViewModel.SelectedCity;

                    CurrentCountryCode = parentCountry?.CountryCode ?? CurrentCountryCode;

                    // re-bind so fonts/visibility refresh   
                    CountryList.ItemsSource = null;
                    // The layout is updated before ScrollIntoView so that the regenerated
                    // containers exist when scrolling.
                    CountryList.ItemsSource = ViewModel.Countries;

                    CountryList.SelectedItem = ViewModel.SelectedCountry;
                    CountryList.UpdateLayout();
                    CountryList.ScrollIntoView(ViewModel.SelectedCountry);


                    ServerAPIService serverAPIService = new ServerAPIService();
                    var settings = App.NorvoLixApp.Settings;
                    var customerId = settings.CustomerId;
                    var deviceId = settings.DeviceId;

                    try
                    {
                        // Customer and device are created only when either id is missing, and both
                        // ids are then overwritten together.
                        if (customerId is null || deviceId is null)
                        {
                            var (customer, device) =
                                await serverAPIService.GetOrCreateCustomerAndDeviceAsync("zenravel_user");

                            settings.CustomerId = customer.Id;
                            settings.DeviceId = device.Id;
                        }

                        var serverId = server.Id;

                        // SelectedServerLocation becomes, for example, "Germany - Berlin"; a null
                        // country or city leaves its side empty, as in " - Berlin".
                        settings.PreferredServerCountry = ViewModel.SelectedCountry?.CountryCode;
                        settings.SelectedServerId = serverId;
                        settings.SelectedHostName = server.Host;
                        settings.SelectedServerLocation =
                            ViewModel.SelectedCountry?.CountryName + " - " + ViewModel.SelectedCity?.CityName;

                        await App.NorvoLixApp.SaveSettings();

                        App.Log("Selected country saved: " + settings.PreferredServerCountry);
                    }
                    catch (Exception ex)
                    {
                        // Failures here are logged and not rethrown; the outer finally still
                        // reports the change as finished.
                        App.Log("Error setting up WireGuard peer: " + ex.Message);
                    }
                }
                finally
                {
                    OnServerChanging?.Invoke(false);
                }
            }
        }

        /// <summary>
        /// Searches _originalCountries, not the current list, so each query starts from the full
        /// data. A match on the country name keeps all of its cities: "ger" keeps every city of
        /// Germany, while "berl" keeps only Berlin. A null or blank query restores the full list
        /// through ClearFilter.
        /// </summary>
        private void SearchBox_QuerySubmitted(AutoSuggestBox sender, AutoSuggestBoxQuerySubmittedEventArgs args)
        {
            string query = args.QueryText?.Trim();
            if (string.IsNullOrEmpty(query)) { ClearFilter(); return; }

            // Filter flattened cities whose city or country name contains the query
            var filteredFlattened = _originalCountries
                .Where(c => c.Cities != null)
                .SelectMany(c => c.Cities, (country, city) => (country, city))
                .Where(f =>
                    f.country.CountryName.IndexOf(query, StringComparison.OrdinalIgnoreCase) >= 0 ||
                    f.city.CityName.IndexOf(query, StringComparison.OrdinalIgnoreCase) >= 0)
                .ToList();

            // With no match the method returns and the list shown stays as it was. Otherwise pairs
            // are regrouped into new Country objects by name, code and flag, and cities sharing a
            // CityName (case-sensitive) collapse to the first one.
            if (filteredFlattened.Count == 0) { return; }

            // Reconstruct filtered countries with matching cities
            var filteredCountries = filteredFlattened
                .GroupBy(f => new
                {
                    CountryName = f.country.CountryName ?? string.Empty,
                    CountryCode = f.country.CountryCode ?? string.Empty,
                    FlagIcon = f.country.FlagIcon ?? string.Empty
                })
                .Select(g => new Country
                {
                    CountryName = g.Key.CountryName,
                    CountryCode = g.Key.CountryCode,
                    FlagIcon = g.Key.FlagIcon,
                    Cities = g.Select(x => x.city).Where(c => c != null).GroupBy(ci => ci.CityName).Select(gr => gr.First()).ToList()
                })
                .ToList();

            // Update the UI collection in place
            ViewModel.Countries.Clear();
            foreach (var c in filteredCountries)
                ViewModel.Countries.Add(c);

            // Rebind and refresh
            CountryList.ItemsSource = ViewModel.Countries;
            RebuildFlatList();
            CountryList.SelectedItem = ViewModel.SelectedCountry;
            CountryList.UpdateLayout();
            // The handler expands the selected country's Expander after the next layout pass and
            // then detaches itself.
            CountryList.LayoutUpdated += CountryList_LayoutUpdated;
        }

        /// <summary>
        /// Full list taken in the constructor. Search reads from it and ClearFilter rebuilds from
        /// it, and neither one changes its contents.
        /// </summary>
        private readonly System.Collections.Generic.List<Country> _originalCountries = new System.Collections.Generic.List<Country>();

        /// <summary>
        /// Restores the full list with new Country objects that share City objects with the
        /// snapshot, then reselects the previously selected country by code, ignoring case.
        /// SelectedCity and the ListView selection are cleared, so nothing is shown as chosen until
        /// the user picks again.
        /// </summary>
        private void ClearFilter()
        {
            var currentCountryCode = ViewModel.SelectedCountry?.CountryCode;

            // Force refresh by clearing and re-adding
            CountryList.ItemsSource = null;
            // The ListView is pointed at ViewModel.Countries, which is then refilled with fresh
            // Country objects built from _originalCountries.
            CountryList.ItemsSource = ViewModel.Countries;

            ViewModel.Countries.Clear();
            foreach (var originalCountry in _originalCountries)
            {
                var restoredCountry = new Country
                {
                    CountryName = originalCountry.CountryName,
                    CountryCode = originalCountry.CountryCode,
                    FlagIcon = originalCountry.FlagIcon,
                    Cities = originalCountry.Cities != null
                        ? new System.Collections.Generic.List<City>(originalCountry.Cities)
                        : new System.Collections.Generic.List<City>()
                };
                ViewModel.Countries.Add(restoredCountry);
            }

            RebuildFlatList();
            ViewModel.SelectedCountry = ViewModel.Countries.FirstOrDefault(c => 
                string.Equals(c.CountryCode, currentCountryCode, StringComparison.OrdinalIgnoreCase));
            ViewModel.SelectedCity = null;
            CountryList.SelectedItem = null;
        }

        /// <summary>
        /// ContainerFromItem gives null when the item has no realized container, and then nothing
        /// expands; the handler still detaches, so it runs once per search.
        /// </summary>
        private void CountryList_LayoutUpdated(object? sender, object e)
        {
            var selectedItem = CountryList.SelectedItem;
            var selectedItemContainer = CountryList.ContainerFromItem(selectedItem) as ListViewItem;
            if (selectedItemContainer != null)
            {
                var expander = selectedItemContainer.FindDescendant<Expander>();
                if (expander != null)
                {
                    expander.IsExpanded = true;
                }
            }

            CountryList.LayoutUpdated -= CountryList_LayoutUpdated;
        }

        /// <summary>
        /// Two-step expansion for items that may not be realized yet: scroll to the item, then wait
        /// for the container of that exact object. The handler detaches on the first matching
        /// container event, so it expands the item at most once.
        /// </summary>
        private void ExpandCountryWhenRealized(Country selectedCountry)
        {
            // First try scrolling into view (helps when the item isn't realized yet)
            CountryList.ScrollIntoView(selectedCountry);

            // + handler so when the target container is realized and bound, expand it
            TypedEventHandler<ListViewBase, ContainerContentChangingEventArgs>? handler = null;
            handler = (sender, args) =>
            {
                if (!ReferenceEquals(args.Item, selectedCountry))
                    return;

                // Unsubscribe after first match to avoid running again on other items
                CountryList.ContainerContentChanging -= handler;

                if (CountryList.ContainerFromItem(selectedCountry) is ListViewItem container)
                {
                    var expander = container.FindDescendant<Expander>();
                    if (expander != null)
                    {
                        expander.IsExpanded = true;
                    }
                }
            };
            CountryList.ContainerContentChanging += handler;
        }

        /// <summary>
        /// Only typing that leaves the box blank restores the full list; programmatic text changes
        /// and chosen suggestions do not.
        /// </summary>
        private void SearchBox_TextChanged(AutoSuggestBox sender, AutoSuggestBoxTextChangedEventArgs args)
        {
            if (args.Reason == AutoSuggestionBoxTextChangeReason.UserInput && string.IsNullOrWhiteSpace(sender.Text))
                ClearFilter();
        }

        private static string BuildFlagIconUri(string? flagKey)
        {
            if (string.IsNullOrWhiteSpace(flagKey)) return string.Empty;
            string key = flagKey.Trim().ToLowerInvariant();   // e.g. "de"
            return $"ms-appx:///Assets/{key}.png";
        }

        /// <summary>
        /// Lowercases and keeps only letters and digits, so "Frankfurt am Main" becomes
        /// "frankfurtammain" and "São Paulo" becomes "sãopaulo", because char.IsLetterOrDigit
        /// accepts non-ASCII letters. Null or blank input gives an empty string.
        /// </summary>
        private static string Normalize(string s)
        {
            if (string.IsNullOrWhiteSpace(s)) return string.Empty;
            return new string(s.Trim().ToLowerInvariant().Where(ch => char.IsLetterOrDigit(ch)).ToArray());
        }



        /// <summary>
        /// Compares codes ignoring case. A blank code on either side always hides, so two empty
        /// codes never count as a match.
        /// </summary>
        public static Visibility CodesToVisibility(string currentCode, string selectedCode)
        {
            if (string.IsNullOrWhiteSpace(currentCode) || string.IsNullOrWhiteSpace(selectedCode))
                return Microsoft.UI.Xaml.Visibility.Collapsed;

            return string.Equals(currentCode, selectedCode, System.StringComparison.OrdinalIgnoreCase)
                ? Microsoft.UI.Xaml.Visibility.Visible     // selected => show
                : Microsoft.UI.Xaml.Visibility.Collapsed;  // unselected => hide
        }

        /// <summary>
        /// Only SelectedCountry and SelectedCity raise PropertyChanged; Countries reports its
        /// changes through its own collection events.
        /// </summary>
        public class CountryListViewModel : INotifyPropertyChanged
        {
            private Country? _selectedCountry;
            public Country? SelectedCountry
            {
                get => _selectedCountry;
                set => SetProperty(ref _selectedCountry, value);
            }

            private City? _selectedCity;
            public City? SelectedCity
            {
                get => _selectedCity;
                set => SetProperty(ref _selectedCity, value);
            }

            public ObservableCollection<Country> Countries { get; } = new();

            public event PropertyChangedEventHandler? PropertyChanged;

            protected void OnPropertyChanged([CallerMemberName] string? propertyName = null)
                => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

            /// <summary>
            /// Assigning a value equal to the current one by the default comparer raises nothing
            /// and returns false; otherwise the field is stored before PropertyChanged fires.
            /// </summary>
            protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string? propertyName = null)
            {
                if (EqualityComparer<T>.Default.Equals(field, value)) return false;
                field = value;
                OnPropertyChanged(propertyName);
                return true;
            }
        }
    }
}
