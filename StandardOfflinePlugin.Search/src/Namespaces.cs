// A namespace that ResultListBuilder names by a using only; nothing of it is called. Declared empty
// here, so the using resolves inside this assembly.
namespace StandardOfflinePlugin.Translations.Extensions { }
