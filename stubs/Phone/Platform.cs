// Stand-in for the phone's Xamarin.Forms platform (the Android head's Forms.Init): the platform
// services, the system resources, the UI thread and the device's audio, which the phone would give.
using System.Collections.Concurrent;
using System.Reflection;
using Appinventario.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    // The UI thread: runs what is posted to it, and counts the async void handlers still running.
    class UiThread : SynchronizationContext
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly Thread thread = Thread.CurrentThread;
        int pending;

        public bool IsInvokeRequired => Thread.CurrentThread != thread;
        public override void Post(SendOrPostCallback callback, object state) => queue.Add(() => callback(state));
        public override void OperationStarted() => pending++;
        public override void OperationCompleted() => pending--;

        // Runs the action, then all it sets going, until the app is idle again.
        public void Run(Action action, Action afterEach)
        {
            SetSynchronizationContext(this);
            queue.Add(action);
            while (queue.TryTake(out var next, pending > 0 ? Timeout.Infinite : 0))
            {
                next();
                afterEach();
            }
        }
    }

    class PlatformServices : IPlatformServices, ISystemResourcesProvider
    {
        readonly UiThread ui;
        public PlatformServices(UiThread ui) => this.ui = ui;

        public bool IsInvokeRequired => ui.IsInvokeRequired;
        public void BeginInvokeOnMainThread(Action action) => ui.Post(_ => action(), null);
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14 + 2 * (int)size;
        public string RuntimePlatform => Device.Android;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();

        public Ticker CreateTicker() => throw new NotImplementedException();
        public string GetHash(string input) => throw new NotImplementedException();
        public string GetMD5Hash(string input) => throw new NotImplementedException();
        public Color GetNamedColor(string name) => throw new NotImplementedException();
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotImplementedException();
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotImplementedException();
        public void OpenUriAction(Uri uri) => throw new NotImplementedException();
        public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotImplementedException();
        public void QuitApplication() => throw new NotImplementedException();
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => throw new NotImplementedException();
    }

    // The device's sound: says which file it was asked to play.
    class Audio : IAudio
    {
        readonly TextWriter output;
        public Audio(TextWriter output) => this.output = output;
        public void PlayAudioFile(string fileName) => output.WriteLine("♪ " + fileName);
    }
}
