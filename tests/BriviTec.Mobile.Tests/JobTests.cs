/*
 * Drives the whole app from a launched MainActivity, with one xUnit fact per user task. Each fact
 * makes its own AppHost, which gives it a fresh data folder and its own copy of the server's data
 * file. So every fact that needs a user first registers one, mostly through StartSignedIn. Input
 * goes in by setting Entry text and Picker items, tapping buttons by their text and tapping list
 * rows. Results are read from the page showing, its named controls, or the toasts and alerts the
 * host captured. Every wait polls through AppHost, where an exception counts as not yet.
 */
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using AiForms.Effects;
using BriviTec.Mobile.Controls;
using BriviTec.Mobile.Models;
using BriviTec.Mobile.ViewModels;
using BriviTec.Mobile.Views;
using BriviTec.Mobile.Views.Base;
using Plugin.Settings;
using Xam.Plugin.WebView.Abstractions;
using Xamarin.Forms;
using Xunit;

namespace BriviTec.Mobile.Tests
{
    /// <summary>
    /// One test a job of ../shared/JOBS.md, each run from MainActivity's launch on input typed into
    /// the pages.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// Shared by CreateAccount and SignIn. The account exists only on the current host's
        /// server, so each fact must register it again.
        /// </summary>
        private const string UserName = "jdelacruz";
        private const string Password = "secret1";

        [Fact]
        public void Start_ShowsLoginPage_OrTheMainPageWhenASignInIsStored()
        {
            using (var host = new AppHost())
            {
                host.Launch();
                host.WaitForPage<LoginPage>();

                // The second Launch makes a new activity in the same host, so this stored flag is
                // what start-up reads.
                CrossSettings.Current.AddOrUpdateValue("IsAuthenticated", true);
                host.Launch();
                host.WaitForPage<MainSearchMenuPage>();
                var mainPage = Assert.IsType<MainPage>(Application.Current.MainPage);
                Assert.IsType<BaseNavigationPage>(mainPage.Detail);
            }
        }

        [Fact]
        public void SignIn_StoresTheFormularyAndShowsTheMainPage_AndRefusesEmptyOrWrongInput()
        {
            using (var host = new AppHost())
            {
                host.Launch();
                // The server starts with no account for this user, so one is registered before the
                // sign-in attempts.
                CreateAccount(host);
                var login = host.WaitForPage<LoginPage>();
                var userNameEntry = login.FindByName<Entry>("UsernameEntry");

                AppHost.Tap(login, "LOGIN");
                host.WaitUntil(() => AddText.GetOn(userNameEntry), "the user name rule's message");
                Assert.Equal("UserName required!", AddText.GetText(userNameEntry));

                userNameEntry.Text = UserName;
                // Reading the entry back in upper case shows the entry itself rewrites what is
                // typed.
                Assert.Equal(UserName.ToUpper(), userNameEntry.Text);
                login.FindByName<Entry>("PasswordEntry").Text = "wrong";
                AppHost.Tap(login, "LOGIN");
                // Printed holds only what was written since this host was made, so a toast from an
                // earlier fact cannot match.
                host.WaitUntil(() => host.Printed.Contains("[Toast] Invalid username or password"), "the server's refusal");
                Assert.IsType<LoginPage>(host.Showing);

                login.FindByName<Entry>("PasswordEntry").Text = Password;
                AppHost.Tap(login, "LOGIN");
                host.WaitForPage<MainSearchMenuPage>();
                Assert.IsType<MainPage>(Application.Current.MainPage);
                Assert.Contains(OpenSearch(host, "SEARCH BY MEDICINE"), e => e.Title == "Amlodipine");
            }
        }

        [Fact]
        public void CreateAccount_RegistersAUserWhoCanSignIn_AndChecksEachRuleFirst()
        {
            using (var host = new AppHost())
            {
                host.Launch();
                AppHost.Tap(host.WaitForPage<LoginPage>(), "CREATE ACCOUNT");
                var page = host.WaitForPage<CreateAccountPage>();
                var viewModel = (CreateAccountPageViewModel)page.BindingContext;

                page.FindByName<Picker>("OccupationPicker").SelectedItem = "Health Professional";
                Assert.True(page.FindByName<Entry>("SpecifyOccupationEntry").IsVisible);
                page.FindByName<Entry>("EmailEntry").Text = "not an email";
                AppHost.Tap(page, "REGISTER");
                // These checks follow the tap with no wait, so they hold only if validation
                // finishes within the tap itself.
                Assert.Equal("UserName required!", AddText.GetText(page.FindByName<Entry>("UsernameEntry")));
                Assert.True(AddText.GetOn(page.FindByName<Entry>("UsernameEntry")));
                Assert.True(AddText.GetOn(page.FindByName<Entry>("EmailEntry")));
                Assert.True(AddText.GetOn(page.FindByName<Entry>("SpecifyOccupationEntry")));
                Assert.False(viewModel.ValidationService.IsValid);
                Assert.IsType<CreateAccountPage>(host.Showing);
                // No [Loading] line was printed, so the refusal came before any loading step.
                Assert.DoesNotContain("[Loading]", host.Printed);

                AppHost.Tap(page, "BACK");
                host.WaitForPage<LoginPage>();

                CreateAccount(host);
                Assert.Contains("[Alert] Success: Succesfully created Account", host.Printed);
                SignIn(host);
            }
        }

        [Fact]
        public void SearchByMedicine_ListsEveryLeaf_FiltersByTitle_AndOpensItsText()
        {
            using (var host = StartSignedIn())
            {
                var rows = OpenSearch(host, "SEARCH BY MEDICINE");
                Assert.Contains(rows, e => e.Title == "Oral Rehydration Salts");
                Assert.Contains(rows, e => e.Title == "Co-trimoxazole");
                Assert.Contains(rows, e => e.Title == "Capsule");
                Assert.Contains(rows, e => e.Title == "125 mg/5 mL");
                // Amoxicillin has rows below it, so only its leaves are listed. The leaves
                // asserted sit at different levels of the tree.
                Assert.DoesNotContain(rows, e => e.Title == "Amoxicillin");

                var page = (SearchPage)host.Showing;
                var list = page.FindByName<ListView>("DataSearchListView");
                page.FindByName<Entry>("SearchTextEntry").Text = "AMLO";
                // The list changes after the text does, so the wait polls until exactly one row,
                // Amlodipine, is left.
                host.WaitUntil(() => AppHost.Rows<SearchData>(list).Select(e => e.Title).SequenceEqual(new[] { "Amlodipine" }),
                    "the list to hold Amlodipine alone");

                host.TapRow<SearchData>(list, e => e.Title == "Amlodipine");
                Assert.Contains("Amlodipine</b></h2>", InfoHtml(host));
            }
        }

        [Fact]
        public void SearchByCategory_ListsTheChildrenOfEachTap_DownToTheMedicationText()
        {
            using (var host = StartSignedIn())
            {
                var rows = OpenSearch(host, "SEARCH BY CATEGORY");
                Assert.Equal(new[] { "Anti-Infectives", "Cardiovascular Medicines", "Fluids and Electrolytes" }, rows.Select(e => e.Title));

                foreach (var title in new[] { "Anti-Infectives", "Antibacterials", "Amoxicillin", "Powder for Suspension" })
                {
                    // The list is looked up again on every pass, because each tap shows a new
                    // SearchPage.
                    host.TapRow<SearchData>(((SearchPage)host.Showing).FindByName<ListView>("DataSearchListView"), e => e.Title == title);
                    // The wait needs both the tapped title and at least one row. Until then,
                    // Showing may still be the previous page or a list not yet filled.
                    host.WaitUntil(() => host.Showing.Title == title && AppHost.Rows<SearchData>(SearchList(host)).Any(),
                        $"the children of {title}");
                }

                Assert.Equal(new[] { "125 mg/5 mL", "250 mg/5 mL" }, AppHost.Rows<SearchData>(SearchList(host)).Select(e => e.Title));
                host.TapRow<SearchData>(SearchList(host), e => e.Title == "125 mg/5 mL");
                Assert.Contains("125 mg/5 mL, 60 mL bottle", InfoHtml(host));
            }
        }

        [Fact]
        public void RestrictedAntimicrobials_OpenTheItemsRestrictedText()
        {
            using (var host = StartSignedIn())
            {
                var rows = OpenSearch(host, "RESTRICTED ANTIMICROBIALS");
                Assert.Equal(new[] { "Meropenem", "Vancomycin" }, rows.Select(e => e.Title));

                host.TapRow<SearchData>(SearchList(host), e => e.Title == "Vancomycin");
                var html = InfoHtml(host);
                Assert.Contains("Vancomycin", html);
                Assert.DoesNotContain("Meropenem", html);
            }
        }

        [Fact]
        public void SideMenu_ShowsEachPageInTheDetailInsideANavigationPage()
        {
            using (var host = StartSignedIn())
            {
                Assert.IsType<AboutPage>(SelectMenu(host, "About"));
                Assert.IsType<ContactUsPage>(SelectMenu(host, "Contact Us"));
                Assert.IsType<HowToUsePnfPage>(SelectMenu(host, "How To Use The PNF"));
                Assert.IsType<ReferencesPage>(SelectMenu(host, "References"));
                Assert.IsType<MainSearchMenuPage>(SelectMenu(host, "Home"));
            }
        }

        [Fact]
        public void ContactUs_ShowsWhatTheServerSent()
        {
            using (var host = StartSignedIn())
            {
                var page = SelectMenu(host, "Contact Us");
                host.WaitUntil(() => AppHost.Descendants(page).OfType<Label>().Any(e => e.Text == "formulary@example.ph"), "the email");
                var texts = AppHost.Descendants(page).OfType<Label>().Select(e => e.Text).ToList();
                Assert.Contains("+63 2 8555 0100", texts);
                Assert.Contains("+63 917 555 0100", texts);
                Assert.Contains("https://formulary.example.ph", texts);
            }

            // Markup may set the items before the template.
            var repeater = new RepeaterView { ItemsSource = new[] { "a", "b" }, ItemTemplate = new DataTemplate(typeof(Label)) };
            // ItemsSource is set before ItemTemplate here. The count of 2 requires the view to
            // build its children when the template arrives later.
            Assert.Equal(2, repeater.Children.Count);
        }

        [Fact]
        public async Task HowToUseThePnf_OpensEachTopicOnItsBundledFile()
        {
            using (var host = StartSignedIn())
            {
                var page = (HowToUsePnfPage)SelectMenu(host, "How To Use The PNF");
                var list = page.FindByName<ListView>("HowToListView");
                // Rows returns a copy, so tapping and popping inside the loop cannot change what
                // is being walked.
                foreach (var topic in AppHost.Rows<HowToPnfMenu>(list))
                {
                    // The row is matched by reference, which requires the list to keep the same
                    // item objects across visits.
                    host.TapRow<HowToPnfMenu>(list, e => e == topic);
                    var info = host.WaitForPage<HowToUsePnfInfoPage>();
                    host.WaitUntil(() => info.Title == topic.Title, topic.Title);
                    AssertShipsLocalFile(info.FindByName<FormsWebView>("LocalWebView"));
                    // Pops the info page off the Detail's navigation stack, so the next topic is
                    // tapped from the list page.
                    await host.Showing.Navigation.PopAsync();
                    host.WaitForPage<HowToUsePnfPage>();
                }

                Assert.Equal(4, AppHost.Rows<HowToPnfMenu>(list).Count);
            }
        }

        [Fact]
        public void References_ShowsTheBundledFile()
        {
            using (var host = StartSignedIn())
            {
                var page = SelectMenu(host, "References");
                AssertShipsLocalFile(page.FindByName<FormsWebView>("LocalWebView"));
            }
        }

        [Fact]
        public void About_ShowsTheAboutPage()
        {
            using (var host = StartSignedIn())
            {
                var page = SelectMenu(host, "About");
                Assert.Equal("About", page.Title);
                Assert.Contains(AppHost.Descendants(page).OfType<Label>(), e => e.Text == "Philippine National Formulary");
            }
        }

        [Fact]
        public async Task Updates_BringTheServersChangesIntoTheSearches_AndAFailureShowsTheAdministratorToast()
        {
            using (var host = StartSignedIn())
            {
                // Edits the host's copy of the data file the server reads: one rename, one
                // medicine disabled and one added. The sync that follows should bring all three
                // into the search.
                var data = JsonNode.Parse(File.ReadAllText(host.DataFile));
                var medicines = data["SubData"]["Medicines"].AsArray();
                medicines.Single(e => (string)e["Name"] == "Losartan")["Name"] = "Losartan Potassium";
                medicines.Single(e => (string)e["Name"] == "Mebendazole")["IsDisabled"] = true;
                medicines.Add(new JsonObject
                {
                    ["Id"] = 7, ["IsDisabled"] = false, ["Name"] = "Enalapril", ["medicine_id"] = 3,
                    ["UpperCategoryName"] = "Antihypertensives", ["MedicineGenerated"] = "MED-0007"
                });
                File.WriteAllText(host.DataFile, data.ToJsonString());

                SelectMenu(host, "Updates");
                host.WaitUntil(() => host.Printed.Contains("[Toast] Successfully synced data!"), "the sync toast");
                var titles = OpenSearch(host, "SEARCH BY MEDICINE").Select(e => e.Title).ToList();
                Assert.Contains("Losartan Potassium", titles);
                Assert.Contains("Enalapril", titles);
                Assert.DoesNotContain("Losartan", titles);
                Assert.DoesNotContain("Mebendazole", titles);

                // With the server stopped, a second sync fails. That failure must print the
                // administrator toast instead of the success one.
                host.Server.Dispose();
                await host.Showing.Navigation.PopAsync();
                SelectMenu(host, "Updates");
                host.WaitUntil(() => host.Printed.Contains("[Toast] Something went wrong, Please contact your administrator!"),
                    "the administrator toast");
            }
        }

        [Fact]
        public void Logout_ClearsTheSignIn_AndTheNextStartShowsTheLoginPage()
        {
            using (var host = StartSignedIn())
            {
                SelectMenu(host, "Logout");
                host.WaitForPage<LoginPage>();

                host.Launch();
                host.WaitForPage<LoginPage>();
            }
        }

        /// <summary>
        /// The host is returned undisposed; each caller disposes it through its using block.
        /// </summary>
        private static AppHost StartSignedIn()
        {
            var host = new AppHost();
            host.Launch();
            CreateAccount(host);
            SignIn(host);
            return host;
        }

        /// <summary>
        /// Fills every field with valid input. Choosing Student must keep the specify-occupation
        /// entry hidden, unlike Health Professional in the rules test. Waiting for LoginPage at the
        /// end means a successful registration returns to the login page.
        /// </summary>
        private static void CreateAccount(AppHost host)
        {
            AppHost.Tap(host.WaitForPage<LoginPage>(), "CREATE ACCOUNT");
            var page = host.WaitForPage<CreateAccountPage>();
            page.FindByName<Entry>("UsernameEntry").Text = UserName;
            page.FindByName<Entry>("PasswordEntry").Text = Password;
            page.FindByName<Entry>("ConfirmPasswordEntry").Text = Password;
            page.FindByName<Entry>("FirstNameEntry").Text = "Juan";
            page.FindByName<Entry>("MiddleNameEntry").Text = "Santos";
            page.FindByName<Entry>("LastNameEntry").Text = "Dela Cruz";
            page.FindByName<Picker>("GenderPicker").SelectedItem = "Male";
            page.FindByName<Picker>("OccupationPicker").SelectedItem = "Student";
            Assert.False(page.FindByName<Entry>("SpecifyOccupationEntry").IsVisible);
            page.FindByName<Entry>("EmailEntry").Text = "juan@example.ph";
            AppHost.Tap(page, "REGISTER");
            host.WaitForPage<LoginPage>();
        }

        private static void SignIn(AppHost host)
        {
            var login = host.WaitForPage<LoginPage>();
            login.FindByName<Entry>("UsernameEntry").Text = UserName;
            login.FindByName<Entry>("PasswordEntry").Text = Password;
            AppHost.Tap(login, "LOGIN");
            host.WaitForPage<MainSearchMenuPage>();
        }

        /// <summary>
        /// Taps a button of the search menu and gives the rows of the search page it opens.
        /// </summary>
        private static System.Collections.Generic.IList<SearchData> OpenSearch(AppHost host, string buttonText)
        {
            // Waits for at least one row, because the page can show before its list is filled. The
            // rows are then read into a new list.
            AppHost.Tap(host.WaitForPage<MainSearchMenuPage>(), buttonText);
            host.WaitForPage<SearchPage>();
            host.WaitUntil(() => AppHost.Rows<SearchData>(SearchList(host)).Any(), "search results");
            return AppHost.Rows<SearchData>(SearchList(host));
        }

        /// <summary>
        /// The cast throws while another page is showing. Inside WaitUntil that exception counts as
        /// not yet, so callers keep polling.
        /// </summary>
        private static ListView SearchList(AppHost host) => ((SearchPage)host.Showing).FindByName<ListView>("DataSearchListView");

        private static string InfoHtml(AppHost host)
        {
            var page = host.WaitForPage<InfoPage>();
            // Polls until the web view's source is HTML with content, and returns that HTML.
            return host.WaitFor(() => (page.FindByName<WebView>("LocalWebView").Source as HtmlWebViewSource)?.Html, "the medication text");
        }

        private static Page SelectMenu(AppHost host, string title)
        {
            // The current Detail is kept so the wait can tell when a new page has replaced it.
            var mainPage = (MainPage)Application.Current.MainPage;
            var detail = mainPage.Detail;
            host.TapRow<MenuInfo>(mainPage.FindByName<ListView>("MenuListView"), e => e.Title == title);
            // For Updates and Logout this returns null without waiting. Their callers wait for a
            // toast or the login page instead.
            if (title == "Updates" || title == "Logout")
                return null;

            host.WaitUntil(() => mainPage.Detail != detail && mainPage.Detail is BaseNavigationPage, $"the {title} page");
            return host.Showing;
        }

        /// <summary>
        /// On Android a LocalFile source is read from the app's assets.
        /// </summary>
        private static void AssertShipsLocalFile(FormsWebView webView)
        {
            Assert.Equal(WebViewContentType.LocalFile, webView.ContentType);
            // The file is looked up under Assets in the test's output folder, and the assertion
            // message names the missing Source.
            Assert.True(File.Exists(Path.Combine(System.AppContext.BaseDirectory, "Assets", webView.Source)), webView.Source);
        }
    }
}
