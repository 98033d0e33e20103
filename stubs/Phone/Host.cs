// Stand-in for the phone's screen and its user: loads the app as the Android head's LoadApplication
// would, shows alerts and answers them, takes the commands go, type, enter, tap and back, and
// prints the current page as text once the app is idle again.
using Appinventario;
using Appinventario.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    public class Host
    {
        readonly TextWriter output;
        readonly UiThread ui = new UiThread();
        Shell shell;

        public Host(TextWriter output)
        {
            this.output = output;
            var services = new PlatformServices(ui);
            Device.PlatformServices = services;
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(services);
            DependencyService.RegisterSingleton<IAudio>(new Audio(output));
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) =>
            {
                output.WriteLine($"! {alert.Title}: {alert.Message}");
                // Every alert is answered at once as if accepted, whereas a real device shows a
                // dialog and waits for the user to choose.
                alert.SetResult(true);
            });
            ui.Run(() =>
            {
                var app = new App();
                shell = (Shell)app.MainPage;
                shell.IsPlatformEnabled = true;
                shell.SendAppearing();
            }, Enable);
            Print();
        }

        // The page on screen; the renderer makes a shell page the first time it shows it.
        Page Current => shell.Navigation.ModalStack.LastOrDefault() ?? shell.CurrentPage
            ?? ((IShellContentController)shell.CurrentItem.CurrentItem.CurrentItem).GetOrCreateContent();

        void Enable() => Current.IsPlatformEnabled = true;

        public void Do(string line)
        {
            var words = line.Trim().Split(' ', 2);
            var rest = words.Length > 1 ? words[1].Trim() : "";
            ui.Run(() =>
            {
                try
                {
                    Command(words[0].ToLowerInvariant(), rest);
                }
                catch (Exception e) when (e is InvalidOperationException or NullReferenceException or IndexOutOfRangeException)
                {
                    output.WriteLine("? nothing on this page answers: " + line);
                }
            }, Enable);
            Print();
        }

        void Command(string verb, string rest)
        {
            var elements = Visible(Current).ToList();
            var field = rest.Split('=', 2)[0].Trim();
            var input = elements.OfType<InputView>().FirstOrDefault(i => Is(i.Placeholder, field, true));
            switch (verb)
            {
                case "go":
                    var item = ((IShellController)shell).GenerateFlyoutGrouping().SelectMany(g => g)
                        .First(e => Is(Title(e), rest));
                    ((IShellController)shell).OnFlyoutItemSelected(item);
                    break;
                case "type":
                    input.Text = rest.Split('=', 2)[1].Trim();
                    break;
                case "enter":
                    ((IEntryController)input).SendCompleted();
                    break;
                case "tap":
                    if (int.TryParse(rest, out var row))
                        elements.OfType<ListView>().First().NotifyRowTapped(row - 1, null);
                    else if (elements.OfType<Button>().FirstOrDefault(b => Is(b.Text, rest)) is Button button)
                    {
                        if (button.IsEnabled)
                            ((IButtonController)button).SendClicked();
                    }
                    else
                        ((IMenuItemController)Current.ToolbarItems.First(t => Is(Name(t), rest, true))).Activate();
                    break;
                case "back":
                    // With only the root page left, back does nothing here, whereas Android's back
                    // button at the root leaves the app.
                    if (shell.Navigation.ModalStack.Count > 0 || shell.Navigation.NavigationStack.Count > 1)
                        shell.GoToAsync("..");
                    break;
                default:
                    throw new InvalidOperationException();
            }
        }

        static bool Is(string text, string wanted, bool start = false) =>
            text != null && (start ? text.StartsWith(wanted, StringComparison.OrdinalIgnoreCase) : text.Equals(wanted, StringComparison.OrdinalIgnoreCase));

        // A shell item's title, or a menu item's text.
        static string Title(Element item) => (item as BaseShellItem)?.Title ?? ((MenuItem)item).Text;

        // A toolbar item shows its text, or else its icon.
        static string Name(ToolbarItem item) =>
            string.IsNullOrEmpty(item.Text) ? (item.IconImageSource as FileImageSource)?.File : item.Text;

        static IEnumerable<Element> Visible(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                yield break;
            yield return element;
            if (element is not ListView)
                foreach (var child in ((IElementController)element).LogicalChildren)
                    foreach (var descendant in Visible(child))
                        yield return descendant;
        }

        void Print()
        {
            var page = Current;
            output.WriteLine($"== {page.Title} ==");
            foreach (var element in Visible(page))
                switch (element)
                {
                    case Label label when !string.IsNullOrEmpty(label.Text):
                        output.WriteLine(label.Text);
                        break;
                    case InputView input:
                        output.WriteLine($"[{input.Placeholder}: {input.Text}]");
                        break;
                    case Button button:
                        output.WriteLine($"({button.Text})");
                        break;
                    case Image image:
                        output.WriteLine($"<image {(image.Source as FileImageSource)?.File}>");
                        break;
                    case ListView list:
                        var rows = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
                        for (var i = 0; i < rows.Count; i++)
                            output.WriteLine($"{i + 1}. {((TextCell)rows[i]).Text} | {((TextCell)rows[i]).Detail}");
                        break;
                }
            if (page.ToolbarItems.Count > 0)
                output.WriteLine("toolbar: " + string.Join(", ", page.ToolbarItems.Select(Name)));
            output.WriteLine("shell: " + string.Join(" | ", ((IShellController)shell).GenerateFlyoutGrouping()
                .SelectMany(g => g).Select(Title)));
        }
    }
}
