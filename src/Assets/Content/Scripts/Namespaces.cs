// Namespaces the scripts import that hold nothing the scripts use.
namespace Assets.Content.Scripts.AI { }
namespace Assets.Content.Scripts.Core.Data { }
namespace Assets.Content.Scripts.Core.Networking { }
namespace Assets.Content.Scripts.Core.PvP.Content { }
namespace Assets.Content.Scripts.Core.PvP.Networking { }
namespace Assets.Content.Scripts.Core.Reward { }
namespace Assets.Content.Scripts.Extensions { }
namespace Assets.Content.Scripts.Logic.MatchesUtil.Keepers { }
namespace Assets.Content.Scripts.Tools { }
namespace Assets.Content.Scripts.Tutorial { }
namespace Assets.Content.Scripts.Tutorials.Second { }
namespace Assets.Content.Scripts.UI.Screens.Matches.QuickMatch { }
namespace Assets.Content.Scripts.UI.Widgets.ContentViews { }
namespace Assets.Content.Scripts.UI.Widgets.Localized { }
namespace Assets.Content.Scripts.UI.Widgets.Messages { }
namespace Assets.Content.Scripts.UI.Windows { }
