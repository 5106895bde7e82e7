/*
 * Holds French and English string tables, one process-wide current language, and helpers that turn
 * a key into text for that language. At startup the language comes from environment variables,
 * then a saved code, then the UI culture. Set and Toggle change it atomically and raise Changed so
 * screens can redraw. T and F read the language once, search that language's four tables, then the
 * four English tables, and finally return the key itself; F also formats the template with a
 * culture that matches the language. The only mutable shared state is the integer language field.
 * The tables are only ever read.
 */
using System.Globalization;

namespace GameTrainer.Core;

/// <summary>
/// French / English localisation for the whole app (UI, tips, catalog and
/// update messages) plus the application's current language, changeable at
/// any time from the header button without restarting.
///
///  * translations live in plain string tables;
///  * startup language: <see cref="BrandLangVariable"/>, then the historical
///    <see cref="LegacyLangVariable"/>, then the saved choice, then the
///    system culture;
///  * missing keys fall back to English, then to the key itself;
///  * thread-safe current-language read (workers format progress messages),
///    UI changes subscribe to <see cref="Changed"/> and re-render.
/// </summary>
public static class Loc
{
    /// <summary>
    /// Stores the AppLang as an int because Interlocked.Exchange and CompareExchange, used by Set
    /// and Toggle, work on int and not on an enum. Being volatile, every read of Current sees the
    /// latest write from any thread. The initializer runs during type initialization and calls
    /// DetectDefault, which touches only the two const names and TryParse, so it does not depend on
    /// the tables declared below. It never sees the saved choice: that choice takes effect only
    /// when a caller passes ResolveStartup's result to Set.
    /// </summary>
    static volatile int _current = (int)DetectDefault();

    /// <summary>
    /// Environment variable that forces the language ("fr" / "en"), ahead of
    /// the saved choice and the system culture. Unset by default.
    /// </summary>
    public const string BrandLangVariable = "SOLOTWEAK_LANG";
    /// <summary>
    /// Language variable of builds published before the SoloTweak rename:
    /// still honored (after <see cref="BrandLangVariable"/>) for existing
    /// user setups.
    /// </summary>
    public const string LegacyLangVariable = "GAMETRAINER_LANG";
    /// <summary>
    /// Main French table: header, steps, process picker, scan, run page, license modal, consent and
    /// paywall texts, each with a twin key in EnStrings. The comparer is ordinal, so keys match
    /// case-sensitively; "header.close" would miss every table and come back as the raw key. Index
    /// initializers call the indexer setter, so a key written twice in one table silently keeps the
    /// last text instead of throwing. F fills placeholders such as the {0}, {1} and {2} of
    /// "Wall.MigrationPreview" by argument position, so both languages must use the same indices
    /// for a key.
    /// </summary>
    static readonly Dictionary<string, string> FrStrings = new(StringComparer.Ordinal)
    {
        // --- app shell
        ["App.Name"] = "SoloTweak",
        ["Header.Admin"] = "Mode Admin",
        ["Header.AdminTip"] = "SoloTweak n'est pas lancé en Administrateur : certains jeux ou raccourcis plein écran peuvent être bloqués par Windows. Clique pour relancer en Admin.",
        ["Header.LangTip"] = "Changer la langue de l'interface (Français / English)",
        ["Header.ProFree"] = "✦ Pro",
        ["Header.ProActive"] = "★ Pro",
        ["Header.ProTipFree"] = "Découvrir SoloTweak Pro ou activer une clé de licence hors-ligne",
        ["Header.ProTipActive"] = "Licence SoloTweak Pro active (clique pour voir les détails)",
        ["Header.HelpTip"] = "Afficher le guide rapide de cette étape",
        ["Header.Min"] = "Réduire",
        ["Header.Max"] = "Agrandir / restaurer",
        ["Header.Close"] = "Fermer",
        // --- steps
        ["Step.0"] = "Bibliothèque",
        ["Step.1"] = "Scan",
        ["Step.2"] = "Profil",
        ["Status.PickProcess"] = "Choisis le processus du jeu",
        // --- process picker
        ["Proc.SearchHint"] = "Rechercher un jeu ou profil…",
        ["Proc.AutoWatch"] = "Veille auto",
        ["Proc.AutoWatchTip"] = "Détecte automatiquement dès qu'un jeu de tes profils se lance, s'attache et charge le profil sans clic (Pro)",
        ["Proc.OtherHint"] = "Autre processus en cours…",
        ["Proc.Attach"] = "Attacher →",
        ["Proc.AddGame"] = "Jeu",
        ["Proc.Import"] = "Importer",
        ["Proc.ImportTip"] = "Importer un profil (.solotweak ou .json) partagé : fusionne sans écraser tes réglages existants",
        ["Proc.ClearSearch"] = "Effacer la recherche",
        // --- existing-profile banner
        ["Proc.BannerTitle"] = "◈ Profil existant détecté",
        ["Proc.MigrateBtn"] = "⚡ Migrer vers ce build",
        ["Proc.MigratePreviewBtn"] = "⚡ Vérifier la migration",
        ["Proc.LoadBtn"] = "Charger →",
        ["Proc.ScanAgainBtn"] = "Scanner à nouveau",
        // --- scan
        ["Scan.Shortcuts"] = "Exemples :",
        ["Scan.Unaligned"] = "Non aligné",
        ["Scan.Filter"] = "Filtrer",
        ["Scan.Start"] = "Scanner",
        ["Scan.Near"] = "Proche de",
        ["Scan.AutoDetect"] = "✦ Auto",
        ["Scan.Try"] = "Tester",
        ["Scan.Keep"] = "Garder",
        ["Scan.Finish"] = "Terminer →",
        ["Scan.ActionTitle"] = "Action sur la valeur",
        ["Scan.BackCands"] = "← Candidats",
        ["Scan.CreateBtn"] = "Créer le profil",
        ["Scan.Cancel"] = "Annuler",
        // --- run
        ["Run.ReResolve"] = "⟳ Résoudre à nouveau",
        ["Run.BackCands"] = "← Candidats du scan",
        ["Run.PanicOff"] = "Tout couper",
        ["Run.AddTweak"] = "+ Ajouter un réglage",
        ["Run.RestoreNote"] = "Les valeurs originales sont restaurées à la fermeture.",
        // --- license modal
        ["Lic.Title"] = "SoloTweak Pro",
        ["Lic.Subtitle"] = "Licence perpétuelle · 100 % local · Zéro compte · Zéro abonnement",
        ["Lic.FreeCol"] = "Gratuit (à vie)",
        ["Lic.ProCol"] = "Pro",
        ["Lic.FreeItems"] = "• Bibliothèque Steam/Epic/GOG/locaux\n• Scan guidé & réglages illimités\n• Raccourcis globaux + toasts en jeu\n• ✦ Détection auto HUD vs source\n• Import / export .solotweak",
        ["Lic.ProItems"] = "• Migration 1 clic après patch Steam\n• Watch Box mains-libres (Barre + OCR)\n• Voisins en 1 clic + détecteur 6 s\n• Chasse aux miroirs HUD persistants\n• Veille auto + auto-activation zéro clic",
        ["Lic.BuyBtn"] = "Obtenir SoloTweak Pro ↗",
        ["Lic.HaveKey"] = "Tu as déjà une clé de licence ? Colle-la ci-dessous :",
        ["Lic.KeyHint"] = "ST1-…",
        ["Lic.ActivateBtn"] = "Activer",
        ["Lic.CloseBtn"] = "Plus tard",
        ["Lic.ActiveTitle"] = "✓ Licence SoloTweak Pro active",
        ["Lic.ActiveSub"] = "Toutes les fonctionnalités Pro sont débloquées hors-ligne sur ce PC.",
        ["Lic.DeactivateBtn"] = "Retirer de ce PC",
        // --- perpetual licensing: clickable messages, integrity errors
        ["Lic.PerpetualTitle"] = "Licence perpétuelle · Mises à jour expirées",
        ["Lic.PerpetualBody"] = "Ta clé couvre à vie toutes les versions publiées jusqu'au {0}. Tu peux rester sur une version couverte ou prolonger les mises à jour (-50 %).",
        ["Lic.FieldHolder"] = "Titulaire",
        ["Lic.FieldKeyId"] = "Identifiant",
        ["Lic.FieldUpdates"] = "Mises à jour incluses jusqu'au",
        ["Lic.ErrFormat"] = "Format de clé invalide (attendu : ST1-…). Vérifie que tu as copié la clé en entier.",
        ["Lic.ErrSig"] = "Signature cryptographique invalide : cette clé n'est pas authentique ou a été modifiée.",
        ["Lic.ErrProduct"] = "Cette clé ne correspond pas à SoloTweak Pro.",
        ["Lic.ErrIntegrity"] = "Vérification d'intégrité du logiciel échouée : réinstalle SoloTweak depuis la source officielle.",
        ["Lic.ActivatedOk"] = "✓ SoloTweak Pro activé ! Merci pour ton soutien.",
        ["Lic.DeactivatedOk"] = "Licence retirée de ce PC (mode Gratuit actif).",
        // --- telemetry consent
        ["Lic.TelemetryOpt"] = "Activer les statistiques d'usage et rapports d'erreurs anonymisés (opt-in · sans nom de jeu, sans IP transmise, sans donnée nominative)",
        ["Consent.Text"] = "Partager des statistiques d'usage et rapports d'erreurs anonymisés (sans nom de jeu, sans IP transmise, sans donnée nominative) ? Modifiable dans ✦ Pro.",
        ["Consent.Enable"] = "Activer",
        ["Consent.Decline"] = "Non merci",
        // --- paywalls
        ["Wall.MigrationPreview"] = "✓ {0}/{1} réglage(s) récupérable(s) sur ce nouveau build ({2}). Débloque SoloTweak Pro pour appliquer la migration en 1 clic, ou clique « Scanner à nouveau » (gratuit).",
        ["Wall.WatchBoxLimit"] = "Tes 2 essais gratuits Watch Box sont utilisés. La boîte reste visible en aperçu : débloque SoloTweak Pro pour l'auto-signalement illimité (Barre HUD + OCR).",
        ["Wall.NeighborsDerive"] = "Tu vois déjà les champs voisins vivants en direct ! Débloque SoloTweak Pro pour créer le réglage frère en 1 clic (0,01 s) sans rescanner.",
        ["Wall.MirrorHunt"] = "La chasse aux miroirs HUD persistants (sauvegardés entre les sessions) est une fonctionnalité SoloTweak Pro.",
        ["Wall.AutoWatch"] = "La Veille auto détecte tes jeux dès le lancement et charge le profil sans clic (SoloTweak Pro).",
        ["Wall.AutoEnable"] = "L'auto-activation passe tes réglages sur ON dès que le jeu est prêt (SoloTweak Pro)."
    };

    /// <summary>
    /// English twin of FrStrings, with the same keys. Besides being shown in English mode, it is
    /// the first fallback Lookup tries when a key is missing from all four French tables. A key
    /// added only here therefore shows English text to French users rather than the raw key. F
    /// formats templates from this table with the invariant culture, so numbers use a dot as the
    /// decimal separator.
    /// </summary>
    static readonly Dictionary<string, string> EnStrings = new(StringComparer.Ordinal)
    {
        // --- app shell
        ["App.Name"] = "SoloTweak",
        ["Header.Admin"] = "Admin Mode",
        ["Header.AdminTip"] = "SoloTweak is not running as Administrator: some games or fullscreen hotkeys may be blocked by Windows. Click to restart as Admin.",
        ["Header.LangTip"] = "Switch interface language (English / Français)",
        ["Header.ProFree"] = "✦ Pro",
        ["Header.ProActive"] = "★ Pro",
        ["Header.ProTipFree"] = "Explore SoloTweak Pro or activate an offline license key",
        ["Header.ProTipActive"] = "SoloTweak Pro license active (click to view details)",
        ["Header.HelpTip"] = "Show the quick guide for this step",
        ["Header.Min"] = "Minimize",
        ["Header.Max"] = "Maximize / restore",
        ["Header.Close"] = "Close",
        // --- steps
        ["Step.0"] = "Library",
        ["Step.1"] = "Scan",
        ["Step.2"] = "Profile",
        ["Status.PickProcess"] = "Pick a running game process",
        // --- process picker
        ["Proc.SearchHint"] = "Search a game or profile…",
        ["Proc.AutoWatch"] = "Auto-watch",
        ["Proc.AutoWatchTip"] = "Automatically detects when a saved game launches, attaches and loads its profile hands-free (Pro)",
        ["Proc.OtherHint"] = "Other running process…",
        ["Proc.Attach"] = "Attach →",
        ["Proc.AddGame"] = "Game",
        ["Proc.Import"] = "Import",
        ["Proc.ImportTip"] = "Import a shared profile (.solotweak or .json): merges without overwriting existing tweaks",
        ["Proc.ClearSearch"] = "Clear search",
        // --- existing-profile banner
        ["Proc.BannerTitle"] = "◈ Existing profile detected",
        ["Proc.MigrateBtn"] = "⚡ Migrate to this build",
        ["Proc.MigratePreviewBtn"] = "⚡ Check migration",
        ["Proc.LoadBtn"] = "Load →",
        ["Proc.ScanAgainBtn"] = "Scan again",
        // --- scan
        ["Scan.Shortcuts"] = "Examples:",
        ["Scan.Unaligned"] = "Unaligned",
        ["Scan.Filter"] = "Filter",
        ["Scan.Start"] = "Scan",
        ["Scan.Near"] = "Near",
        ["Scan.AutoDetect"] = "✦ Auto",
        ["Scan.Try"] = "Test",
        ["Scan.Keep"] = "Keep",
        ["Scan.Finish"] = "Finish →",
        ["Scan.ActionTitle"] = "Action on value",
        ["Scan.BackCands"] = "← Candidates",
        ["Scan.CreateBtn"] = "Create profile",
        ["Scan.Cancel"] = "Cancel",
        // --- run
        ["Run.ReResolve"] = "⟳ Re-resolve",
        ["Run.BackCands"] = "← Scan candidates",
        ["Run.PanicOff"] = "Disable all",
        ["Run.AddTweak"] = "+ Add tweak",
        ["Run.RestoreNote"] = "Original values are restored on exit.",
        // --- license modal
        ["Lic.Title"] = "SoloTweak Pro",
        ["Lic.Subtitle"] = "Perpetual license · 100% local · Zero account · Zero subscription",
        ["Lic.FreeCol"] = "Free (forever)",
        ["Lic.ProCol"] = "Pro",
        ["Lic.FreeItems"] = "• Steam/Epic/GOG/local library\n• Guided scan & unlimited tweaks\n• Global hotkeys + in-game toasts\n• ✦ Auto HUD vs true-source probe\n• Import / export .solotweak",
        ["Lic.ProItems"] = "• 1-click migration after game patches\n• Hands-free Watch Box (HUD Bar + OCR)\n• 1-click sibling tweaks + 6s detector\n• Persistent HUD mirror hunter\n• Auto-watch + zero-click auto-enable",
        ["Lic.BuyBtn"] = "Get SoloTweak Pro ↗",
        ["Lic.HaveKey"] = "Already have a license key? Paste it below:",
        ["Lic.KeyHint"] = "ST1-…",
        ["Lic.ActivateBtn"] = "Activate",
        ["Lic.CloseBtn"] = "Maybe later",
        ["Lic.ActiveTitle"] = "✓ SoloTweak Pro license active",
        ["Lic.ActiveSub"] = "All Pro features are unlocked offline on this PC.",
        ["Lic.DeactivateBtn"] = "Remove from this PC",
        // --- perpetual licensing: clickable messages, integrity errors
        ["Lic.PerpetualTitle"] = "Perpetual license · Update window ended",
        ["Lic.PerpetualBody"] = "Your key covers all builds released up to {0} forever. Stay on a covered build or renew updates (-50%).",
        ["Lic.FieldHolder"] = "Holder",
        ["Lic.FieldKeyId"] = "Key ID",
        ["Lic.FieldUpdates"] = "Updates included until",
        ["Lic.ErrFormat"] = "Invalid key format (expected: ST1-…). Make sure you copied the full key.",
        ["Lic.ErrSig"] = "Invalid cryptographic signature: this key is not genuine or was modified.",
        ["Lic.ErrProduct"] = "This key is not valid for SoloTweak Pro.",
        ["Lic.ErrIntegrity"] = "Application integrity verification failed: please reinstall SoloTweak from the official source.",
        ["Lic.ActivatedOk"] = "✓ SoloTweak Pro activated! Thank you for your support.",
        ["Lic.DeactivatedOk"] = "License removed from this PC (Free mode active).",
        // --- telemetry consent
        ["Lic.TelemetryOpt"] = "Enable anonymized usage metrics & error reports (opt-in · no game names, no IP forwarded, no personal info)",
        ["Consent.Text"] = "Share anonymized usage metrics & error reports (no game names, no IP forwarded, no personal info)? Change anytime in ✦ Pro.",
        ["Consent.Enable"] = "Enable",
        ["Consent.Decline"] = "No thanks",
        // --- paywalls
        ["Wall.MigrationPreview"] = "✓ {0}/{1} tweak(s) recoverable on this new build ({2}). Unlock SoloTweak Pro to apply in 1 click, or click 'Scan again' (free).",
        ["Wall.WatchBoxLimit"] = "Your 2 free Watch Box trial scans are used. Live visual preview stays open: unlock SoloTweak Pro for unlimited hands-free Bar & OCR auto-signaling.",
        ["Wall.NeighborsDerive"] = "Live sibling fields are already visible! Unlock SoloTweak Pro to derive a new tweak in 1 click (0.01s) without rescanning.",
        ["Wall.MirrorHunt"] = "Persistent HUD mirror hunting (saved across launches) is a SoloTweak Pro feature.",
        ["Wall.AutoWatch"] = "Auto-watch detects your saved games on launch and loads your profile hands-free (SoloTweak Pro).",
        ["Wall.AutoEnable"] = "Auto-enable turns your tweaks ON automatically as soon as the game is ready (SoloTweak Pro)."
    };

    /// <summary>
    /// French tooltips, accessible names (keys ending in "Name"), short labels, progress words and
    /// the update-dialog texts. Lookup searches this table third, after FrStrings and FrUiStrings,
    /// so its text only shows for keys those two lack. Templates such as "Upd.Downloading" take a
    /// number in {0}; F formats it with fr-FR rules in French mode, so a value like 12.5 appears as
    /// "12,5".
    /// </summary>
    static readonly Dictionary<string, string> FrTipStrings = new(StringComparer.Ordinal)
    {
        ["Scan.LabelName"] = "Nom du réglage",
        ["Scan.LabelTip"] = "Nom du réglage affiché dans le profil (ex. Vie, Mana, Monnaie)",
        ["Scan.TypeName"] = "Type de valeur",
        ["Scan.TypeTip"] = "Format numérique à rechercher : Auto (recommandé) couvre ~90 % des jeux",
        ["Scan.WatchBoxName"] = "Boîte de surveillance visuelle",
        ["Scan.WatchBoxTip"] = "Boîte de surveillance visuelle : cadre une barre ou un chiffre en jeu pour envoyer ▲/▼/= automatiquement",
        ["Scan.CoachName"] = "Afficher ou masquer le guide de scan",
        ["Scan.CoachTip"] = "Afficher / masquer le guide de scan",
        ["Scan.UnalignedTip"] = "Coche uniquement sur d'anciens jeux 32 bits / structures compactes si le scan normal ne trouve rien (plus lent)",
        ["Scan.ExactTip"] = "Valeur connue (ex. 100), plage (ex. 10..500) ou écart lors d'un filtre (+50 ou -15). Vide = scan automatique 0,01..1M",
        ["Scan.FilterTip"] = "Relit les candidats restants selon la valeur (1250), la plage (10..500) ou l'écart (+50 / -15), sans rescanner tout le jeu",
        ["Scan.StartTip"] = "Analyse la mémoire du jeu (des millions de résultats au départ, c'est tout à fait normal)",
        ["Scan.ResetName"] = "Réinitialiser le scan",
        ["Scan.NearTip"] = "Coche pour chercher une autre stat (ex. Mana/Endurance) dans le voisinage d'un réglage déjà trouvé · Décoche pour scanner toute la mémoire",
        ["Scan.NearRefTip"] = "Réglage de référence dont l'adresse sert de centre au scan ciblé",
        ["Scan.NearRadiusTip"] = "Rayon autour du réglage : ±256 Ko = même structure/objet · ±16 Mo = même pool mémoire",
        ["Scan.UndoName"] = "Annuler le dernier signal",
        ["Scan.HotkeysName"] = "Configurer les raccourcis clavier",
        ["Scan.HotkeysTip"] = "Voir et modifier les raccourcis clavier globaux",
        ["Scan.HideCoachTip"] = "Masquer le guide (réaffichable via l'icône d'info en haut à droite)",
        ["Scan.CancelTip"] = "Annule l'opération longue en cours (scan mémoire ou recherche de pointeurs)",
        ["Scan.TryTip"] = "Valeur à écrire pour tester le candidat (ex. 9999, puis Entrée)",
        ["Scan.AutoDetectTip"] = "Teste automatiquement chaque candidat de façon réversible pour distinguer la vraie valeur du jeu des copies d'affichage",
        ["Scan.TryBtnTip"] = "Écrit la valeur dans le candidat sélectionné : si le jeu réagit, c'est la bonne adresse ; sinon annule le test et essaie la suivante",
        ["Scan.UndoTryTip"] = "Restaure la valeur d'avant le dernier test sur ce candidat",
        ["Scan.KeepTip"] = "Ne conserve que ce candidat et écarte tous les autres",
        ["Scan.FinishTip"] = "Passe au choix de l'action (écrire, figer, plancher, cliquet ou ajouter). Sans 'Garder', les copies jumelles seront liées ensemble.",
        ["Run.ExportName"] = "Exporter ce profil",
        ["Run.ExportTip"] = "Exporter ce profil (.solotweak ou .json) pour le sauvegarder ou le partager",
        ["Run.OpenFolderName"] = "Ouvrir le dossier du profil",
        ["Run.OpenFolderTip"] = "Ouvrir le dossier du profil (trainer.json, partage, sauvegarde)",
        ["Run.CoachName"] = "Afficher ou masquer le guide Profil",
        ["Run.CoachTip"] = "Afficher / masquer le guide d'aide Profil",
        ["Run.AlertBack"] = "Bibliothèque →",
        ["Run.RenameTip"] = "Double-clic pour renommer ce réglage",
        ["Run.OpTip"] = "Changer le mode d'action sans rescanner (Écrire / Figer / Plancher / Cliquet / Ajouter)",
        ["Run.ParamTip"] = "Valeur ou montant de l'action (Entrée pour appliquer)",
        ["Run.HotkeyTip"] = "Raccourci du réglage : clique puis appuie la nouvelle touche (Suppr pour effacer, Échap pour annuler)",
        ["Run.ToggleTip"] = "Active ou désactive le réglage (son raccourci fait la même chose en plein jeu)",
        ["Run.RowMenuName"] = "Options du cheat",
        ["Run.RowMenuTip"] = "Plus d'options (épingler, auto-activer, miroirs HUD, renommer, supprimer)",
        ["Run.ReResolveTip"] = "Recalcule toutes les adresses maintenant (après une mort, une réapparition ou un chargement de niveau).",
        ["Run.BackCandsTip"] = "Revenir à la liste des candidats du dernier scan sans tout recommencer, pour choisir une autre adresse ou un autre format",
        ["Run.PanicOffTip"] = "Désactive tous les réglages actifs et restaure les valeurs d'origine (raccourci global : Ctrl+F10)",
        ["Run.AddTweakTip"] = "Scanne une nouvelle valeur en jeu et l'ajoute à ce profil sans écraser les réglages existants",
        ["Lic.KeyInputName"] = "Clé de licence SoloTweak",
        ["Watch.SwatchTip"] = "Couleur calibrée de la barre (doit correspondre à la couleur de remplissage, pas au fond)",
        ["Scan.SigUp"] = "A monté",
        ["Scan.SigDown"] = "A baissé",
        ["Scan.SigSame"] = "Pareil",
        ["Scan.SigDiff"] = "A changé",
        ["Scan.Expert"] = "Mode expert",
        ["Scan.ExpertTip"] = "Affiche les options avancées : alignement mémoire, scan de proximité et détail des types trouvés",
        ["Step.Kicker"] = "ÉTAPE",
        ["Scan.NameKicker"] = "NOM DU RÉGLAGE",
        ["Scan.ValueKicker"] = "VALEUR À L'ÉCRAN",
        ["Scan.TryKicker"] = "NOUVELLE VALEUR",
        ["Scan.ModeSimple"] = "Simple",
        ["Scan.ModeExpert"] = "Expert",
        ["Scan.Undo"] = "Annuler",
        ["Scan.WatchBoxShort"] = "Watch Box",
        ["Scan.ProgFound"] = "Trouvé !",
        ["Scan.ProgNear"] = "Presque trouvé !",
        ["Scan.ProgMid"] = "Ça avance",
        ["Scan.ProgFar"] = "Continue à signaler",
        ["Scan.CandN"] = "Candidat {0}",
        ["Scan.Follows"] = "suit le jeu",
        ["Run.Live"] = "EN JEU",
        ["Lic.ProSub"] = "Licence perpétuelle · 1 an de mises à jour",
        ["Lic.LifeCol"] = "Supporter à vie",
        ["Lic.LifeSub"] = "Paiement unique · mises à jour à vie",
        ["Lic.LifeItems"] = "• Tout SoloTweak Pro\n• Toutes les futures versions\n• Jamais de renouvellement\n• Soutien direct au développeur",
        ["Lic.LifeBadge"] = "★ RECOMMANDÉ",
        ["Lic.BuyLifeBtn"] = "Prendre à vie ↗",
        ["Lic.Trust"] = "Paiement sécurisé par Stripe · Clé envoyée par e-mail · Activation hors ligne, sans compte",
        ["Upd.Title"] = "SoloTweak {0} est disponible",
        ["Upd.Free"] = "Gratuit",
        ["Upd.Included"] = "✓ Inclus dans ta licence",
        ["Upd.Renewal"] = "Renouvellement requis",
        ["Upd.BodyFree"] = "Mise à jour gratuite. Tes profils et réglages sont conservés.",
        ["Upd.BodyIncluded"] = "Couverte par ta licence jusqu'au {0}. Tes profils et réglages sont conservés.",
        ["Upd.BodyRenewal"] = "Ta licence couvre les versions publiées jusqu'au {0} : celle-ci désactiverait tes fonctions Pro. Renouvelle à -50 % ou garde ta version actuelle.",
        ["Upd.Install"] = "Mettre à jour",
        ["Upd.InstallAnyway"] = "Installer quand même",
        ["Upd.Renew"] = "Renouveler -50 %",
        ["Upd.Later"] = "Plus tard",
        ["Upd.Notes"] = "Nouveautés",
        ["Upd.Downloading"] = "Téléchargement {0} %…",
        ["Upd.Verifying"] = "Vérification de la signature…",
        ["Upd.Failed"] = "Mise à jour impossible : {0}. Tu peux la télécharger sur updates.example.",
        ["Upd.Starting"] = "Installation en cours : SoloTweak va redémarrer.",
        ["Watch.ToggleTip"] = "Démarrer ou mettre en pause la surveillance auto",
        ["Watch.CloseTip"] = "Fermer la boîte de surveillance",
        ["Hk.EditTip"] = "Clique puis appuie la combinaison voulue (Ctrl, Alt ou Shift acceptés) pour remplacer le raccourci de cette action",
        ["Hk.ClearTip"] = "Supprime les raccourcis de cette action"
    };

    /// <summary>
    /// English twin of FrTipStrings. It is searched third in English mode, and it is also the third
    /// English fallback when a French lookup misses everywhere else. "Scan.CandN" expects one
    /// argument: F("Scan.CandN", 3) gives "Candidate 3", while T("Scan.CandN") returns the template
    /// with the literal "{0}" left in place, because T never formats.
    /// </summary>
    static readonly Dictionary<string, string> EnTipStrings = new(StringComparer.Ordinal)
    {
        ["Scan.LabelName"] = "Tweak name",
        ["Scan.LabelTip"] = "Tweak name shown in the profile (e.g. Health, Mana, Currency)",
        ["Scan.TypeName"] = "Value type",
        ["Scan.TypeTip"] = "Number format to scan: Auto (recommended) covers ~90% of games",
        ["Scan.WatchBoxName"] = "Visual Watch Box",
        ["Scan.WatchBoxTip"] = "Visual Watch Box: frame a HUD bar or number in-game to send ▲/▼/= automatically",
        ["Scan.CoachName"] = "Show or hide scan guide",
        ["Scan.CoachTip"] = "Show / hide scan guide",
        ["Scan.UnalignedTip"] = "Only check on older 32-bit games / packed structs if normal scan finds nothing (slower)",
        ["Scan.ExactTip"] = "Known value (e.g. 100), range (e.g. 10..500), or filter delta (+50 / -15). Blank = auto scan 0.01..1M",
        ["Scan.FilterTip"] = "Re-reads remaining candidates by value (1250), range (10..500) or delta (+50 / -15) without a full rescan",
        ["Scan.StartTip"] = "Scans game memory (millions of results at first is completely normal)",
        ["Scan.ResetName"] = "Reset scan",
        ["Scan.NearTip"] = "Check to scan another stat (e.g. Mana/Stamina) near an existing tweak · Uncheck to scan all memory",
        ["Scan.NearRefTip"] = "Reference tweak whose address centers the proximity scan",
        ["Scan.NearRadiusTip"] = "Search radius: ±256 KB = same struct/object · ±16 MB = same memory pool",
        ["Scan.UndoName"] = "Undo last signal",
        ["Scan.HotkeysName"] = "Configure global hotkeys",
        ["Scan.HotkeysTip"] = "View and edit global hotkeys",
        ["Scan.HideCoachTip"] = "Hide guide (re-open via the info icon at top right)",
        ["Scan.CancelTip"] = "Cancel the running long operation (memory scan or pointer search)",
        ["Scan.TryTip"] = "Value to write when testing the candidate (e.g. 9999, then Enter)",
        ["Scan.AutoDetectTip"] = "Reversibly probes each candidate to separate the true gameplay value from HUD copies",
        ["Scan.TryBtnTip"] = "Writes the test value to the selected candidate: if the game reacts, you found it; otherwise undo and try the next one",
        ["Scan.UndoTryTip"] = "Restores the value from before the last test on this candidate",
        ["Scan.KeepTip"] = "Keep only this candidate and discard all others",
        ["Scan.FinishTip"] = "Choose the action (set, freeze, floor, ratchet, or add). Without 'Keep', twin copies stay linked.",
        ["Run.ExportName"] = "Export this profile",
        ["Run.ExportTip"] = "Export this profile (.solotweak or .json) to back up or share",
        ["Run.OpenFolderName"] = "Open profile folder",
        ["Run.OpenFolderTip"] = "Open the profile folder (trainer.json, backup, sharing)",
        ["Run.CoachName"] = "Show or hide Profile guide",
        ["Run.CoachTip"] = "Show / hide Profile helper guide",
        ["Run.AlertBack"] = "Library →",
        ["Run.RenameTip"] = "Double-click to rename this tweak",
        ["Run.OpTip"] = "Change action mode without rescanning (Set / Freeze / Floor / Ratchet / Add)",
        ["Run.ParamTip"] = "Target value or delta (press Enter to apply)",
        ["Run.HotkeyTip"] = "Tweak hotkey: click then press the new key (Delete to clear, Esc to cancel)",
        ["Run.ToggleTip"] = "Enable or disable this tweak (its hotkey works in-game too)",
        ["Run.RowMenuName"] = "Tweak options",
        ["Run.RowMenuTip"] = "More options (pin, auto-enable, HUD mirrors, rename, delete)",
        ["Run.ReResolveTip"] = "Re-resolve all addresses now (after death, respawn, or level load).",
        ["Run.BackCandsTip"] = "Return to the last scan's candidate list without restarting, to pick another address or format",
        ["Run.PanicOffTip"] = "Disables all active tweaks and restores original values (global hotkey: Ctrl+F10)",
        ["Run.AddTweakTip"] = "Scan a new in-game value and add it to this profile without overwriting existing tweaks",
        ["Lic.KeyInputName"] = "SoloTweak license key",
        ["Watch.SwatchTip"] = "Calibrated bar color (should match the fill color, not the background)",
        ["Scan.SigUp"] = "Went up",
        ["Scan.SigDown"] = "Went down",
        ["Scan.SigSame"] = "Same",
        ["Scan.SigDiff"] = "Changed",
        ["Scan.Expert"] = "Expert mode",
        ["Scan.ExpertTip"] = "Shows advanced options: memory alignment, proximity scan and found-type details",
        ["Step.Kicker"] = "STEP",
        ["Scan.NameKicker"] = "TWEAK NAME",
        ["Scan.ValueKicker"] = "ON-SCREEN VALUE",
        ["Scan.TryKicker"] = "NEW VALUE",
        ["Scan.ModeSimple"] = "Simple",
        ["Scan.ModeExpert"] = "Expert",
        ["Scan.Undo"] = "Undo",
        ["Scan.WatchBoxShort"] = "Watch Box",
        ["Scan.ProgFound"] = "Found!",
        ["Scan.ProgNear"] = "Almost there!",
        ["Scan.ProgMid"] = "Getting closer",
        ["Scan.ProgFar"] = "Keep signalling",
        ["Scan.CandN"] = "Candidate {0}",
        ["Scan.Follows"] = "follows the game",
        ["Run.Live"] = "IN GAME",
        ["Lic.ProSub"] = "Perpetual license · 1 year of updates",
        ["Lic.LifeCol"] = "Lifetime Supporter",
        ["Lic.LifeSub"] = "One-time payment · lifetime updates",
        ["Lic.LifeItems"] = "• Everything in SoloTweak Pro\n• Every future version\n• Never renew\n• Directly supports the developer",
        ["Lic.LifeBadge"] = "★ RECOMMENDED",
        ["Lic.BuyLifeBtn"] = "Go lifetime ↗",
        ["Lic.Trust"] = "Secure payment by Stripe · Key sent by email · Offline activation, no account",
        ["Upd.Title"] = "SoloTweak {0} is available",
        ["Upd.Free"] = "Free",
        ["Upd.Included"] = "✓ Included in your license",
        ["Upd.Renewal"] = "Renewal required",
        ["Upd.BodyFree"] = "Free update. Your profiles and tweaks are kept.",
        ["Upd.BodyIncluded"] = "Covered by your license until {0}. Your profiles and tweaks are kept.",
        ["Upd.BodyRenewal"] = "Your license covers versions released until {0}: this one would turn your Pro features off. Renew at -50% or keep your current version.",
        ["Upd.Install"] = "Update now",
        ["Upd.InstallAnyway"] = "Install anyway",
        ["Upd.Renew"] = "Renew -50%",
        ["Upd.Later"] = "Later",
        ["Upd.Notes"] = "What's new",
        ["Upd.Downloading"] = "Downloading {0}%…",
        ["Upd.Verifying"] = "Checking the signature…",
        ["Upd.Failed"] = "Update failed: {0}. You can download it from updates.example.",
        ["Upd.Starting"] = "Installing: SoloTweak will restart.",
        ["Watch.ToggleTip"] = "Start or pause automatic watching",
        ["Watch.CloseTip"] = "Close Watch Box",
        ["Hk.EditTip"] = "Click then press your combo (Ctrl, Alt or Shift supported) to replace this action's shortcut",
        ["Hk.ClearTip"] = "Clear shortcuts for this action"
    };

    /// <summary>
    /// French texts for the first-run tour, extra process-picker controls, scan options and action
    /// choices, the run page, watch box, neighbour panel, hotkeys window and rename dialog. Lookup
    /// checks this table second, right after FrStrings, even though it is declared after the tip
    /// table. Declaration order plays no part in which text wins; only the order of the checks in
    /// Lookup does.
    /// </summary>
    static readonly Dictionary<string, string> FrUiStrings = new(StringComparer.Ordinal)
    {
        // --- guided tour (first-run)
        ["Tour.Skip"] = "Passer",
        ["Tour.Next"] = "Suivant →",
        ["Tour.Done"] = "Terminer ✓",
        // --- process picker (extra)
        ["Proc.SearchTip"] = "Rechercher un jeu installé ou un profil par nom",
        ["Proc.OtherTip"] = "Autre jeu ou programme en cours : tape pour filtrer, Entrée pour attacher",
        ["Proc.RefreshName"] = "Rafraîchir",
        ["Proc.RefreshTip"] = "Rafraîchir processus et bibliothèque",
        ["Proc.AttachTip"] = "Attacher au processus sélectionné dans la liste déroulante",
        ["Proc.TabProfilesName"] = "Onglet Mes profils",
        ["Proc.TabProfilesTip"] = "Afficher uniquement tes profils sauvegardés (les jeux en cours apparaissent en premier)",
        ["Proc.TabGamesName"] = "Onglet Jeux installés",
        ["Proc.TabGamesTip"] = "Afficher tous tes jeux installés (Steam, Epic, GOG, locaux). Clique une carte pour lancer et attacher.",
        ["Proc.CleanOldTip"] = "Supprime les anciens builds obsolètes des jeux ayant un profil plus récent (avec confirmation)",
        ["Proc.AddGameName"] = "Ajouter un jeu local",
        ["Proc.AddGameTip"] = "Ajouter un jeu hors Steam/Epic/GOG (.exe local, freeware, itch.io…) à ta bibliothèque",
        ["Proc.RunningBadge"] = "● En cours",
        ["Proc.OldBuildBadge"] = "Ancien build",
        ["Proc.ProfileBadge"] = "✓ profil",
        ["Proc.CardLoadTip"] = "Attache le jeu s'il tourne, ou le lance automatiquement",
        ["Proc.CardRenameTip"] = "Renommer le profil",
        ["Proc.CardSteamTip"] = "Télécharger la jaquette officielle Steam",
        ["Proc.CardDeleteTip"] = "Supprimer ce profil",
        ["Proc.GameCardTip"] = "Cliquer pour lancer ce jeu et attacher SoloTweak automatiquement",
        ["Proc.RemoveLocalName"] = "Retirer ce jeu local",
        ["Proc.RemoveLocalTip"] = "Retirer ce jeu local de la bibliothèque (ne supprime aucun fichier)",
        ["Proc.MigrateTip"] = "Relocalise automatiquement les chaînes de pointeurs vers la version du jeu en cours",
        ["Proc.DeleteTip"] = "Supprime définitivement ce profil de la bibliothèque",
        // --- scan page (labels/options)
        ["Scan.TypeAuto"] = "Auto (recommandé)",
        ["Scan.TypeAll"] = "Tous les formats",
        ["Scan.TypeFloat"] = "Décimal (float)",
        ["Scan.TypeByte"] = "Petit positif 0..255 (byte)",
        ["Scan.TypeSByte"] = "Petit entier -128..127 (sbyte)",
        ["Scan.TypeInt16"] = "Entier court (int16)",
        ["Scan.TypeInt32"] = "Entier standard (int32)",
        ["Scan.TypeInt64"] = "Grand entier (int64)",
        ["Scan.TypeDouble"] = "Décimal haute précision (double)",
        ["Scan.PresetHealth"] = "Vie",
        ["Scan.PresetStamina"] = "Endurance",
        ["Scan.PresetCurrency"] = "Monnaie",
        ["Scan.PresetAmmo"] = "Munitions",
        ["Scan.ExactHint"] = "Valeur (100), plage (10..500) ou écart (+50 / -15)…",
        ["Scan.Near256k"] = "±256 Ko (même objet)",
        ["Scan.Near16m"] = "±16 Mo (pool voisin)",
        ["Scan.TryHint"] = "Valeur test (ex. 9999)",
        ["Scan.ActSet"] = "Écrire une valeur (une seule fois)",
        ["Scan.ActFreeze"] = "Figer : bloquer sur une valeur fixe",
        ["Scan.ActFloor"] = "Plancher : seuil minimum fixe (ex. ≥ 100)",
        ["Scan.ActRatchet"] = "Cliquet : suit ton record (sans baisse)",
        ["Scan.ActAdd"] = "Ajouter : +N ou -N à chaque appui",
        ["Scan.ActValHint"] = "Valeur cible ou montant…",
        // --- run page
        ["Run.ClampNeighbors"] = "🔍 Voir les valeurs voisines (en direct)",
        ["Run.ClampAlign"] = "Aligner la cible",
        ["Run.ClampDismiss"] = "Ignorer",
        ["Run.CoachHuntBtn"] = "La barre fige mais je perds de la vie → Chercher hors HUD (2..10000)",
        // --- watch box
        ["Watch.Title"] = "Boîte de surveillance",
        ["Watch.ModeBar"] = "Barre",
        ["Watch.FrameBar"] = "Cadre ta barre puis ▶",
        ["Watch.FrameNum"] = "Cadre le chiffre puis ▶",
        // --- neighbors panel
        ["Nb.Title"] = "Valeurs voisines (en direct)",
        ["Nb.Subtitle"] = "Joue 2 secondes (sprint, coup, repas…) : les valeurs qui changent en jeu s'illuminent en direct. Aucun scan complet nécessaire !",
        ["Nb.DetectBtn"] = "📡 Qui vient de bouger ? (6 s)",
        ["Nb.RefreshBtn"] = "⟳ Rafraîchir",
        ["Nb.MovedBadge"] = "← bougé",
        ["Nb.FooterNote"] = "Les valeurs créées héritent automatiquement des chaînes stables du réglage parent.",
        ["Nb.CloseBtn"] = "Fermer",
        // --- hotkeys
        ["Hk.WindowTitle"] = "Raccourcis",
        ["Hk.Title"] = "Raccourcis clavier",
        ["Hk.Subtitle"] = "Capturés globalement, même quand le jeu a le focus (hook bas niveau, sans injection). Pour changer une ligne : clique « Modifier » puis appuie la nouvelle combinaison.",
        ["Hk.ColAction"] = "Action",
        ["Hk.ColShortcut"] = "Raccourci",
        ["Hk.ColEdit"] = "Modifier",
        ["Hk.ColClear"] = "Effacer",
        ["Hk.Suppress"] = "Bloquer les touches pour le jeu (évite les conflits avec les commandes du jeu)",
        ["Hk.Reset"] = "Défaut",
        ["Hk.Azerty"] = "AZERTY portable",
        ["Hk.Save"] = "Enregistrer",
        ["Hk.Close"] = "Fermer",
        // --- rename dialog
        ["Ren.Title"] = "Renommer",
        ["Ren.Prompt"] = "Nom du profil",
        ["Ren.Cancel"] = "Annuler",
        ["Ren.Ok"] = "Renommer"
    };

    /// <summary>
    /// English twin of FrUiStrings: the second table searched in English mode, and the second
    /// English fallback for French lookups that miss. The "Scan.Type*" entries label the number
    /// formats offered for a scan, and the "Scan.Act*" entries give the long labels of the action
    /// choices. OperationName has its own short names for freeze, floor, ratchet and add, and also
    /// for subtract, which has no Scan.Act* entry here.
    /// </summary>
    static readonly Dictionary<string, string> EnUiStrings = new(StringComparer.Ordinal)
    {
        // --- guided tour (first-run)
        ["Tour.Skip"] = "Skip",
        ["Tour.Next"] = "Next →",
        ["Tour.Done"] = "Finish ✓",
        // --- process picker (extra)
        ["Proc.SearchTip"] = "Search an installed game or profile by name",
        ["Proc.OtherTip"] = "Other running game or app: type to filter, Enter to attach",
        ["Proc.RefreshName"] = "Refresh",
        ["Proc.RefreshTip"] = "Refresh processes and library",
        ["Proc.AttachTip"] = "Attach to the selected process in the dropdown",
        ["Proc.TabProfilesName"] = "My profiles tab",
        ["Proc.TabProfilesTip"] = "Show only your saved profiles (running games appear first)",
        ["Proc.TabGamesName"] = "Installed games tab",
        ["Proc.TabGamesTip"] = "Show all installed games (Steam, Epic, GOG, local). Click a card to launch and attach.",
        ["Proc.CleanOldTip"] = "Remove obsolete old builds for games that have a newer profile (with confirmation)",
        ["Proc.AddGameName"] = "Add local game",
        ["Proc.AddGameTip"] = "Add a non-Steam/Epic/GOG game (local .exe, freeware, itch.io…) to your library",
        ["Proc.RunningBadge"] = "● Running",
        ["Proc.OldBuildBadge"] = "Old build",
        ["Proc.ProfileBadge"] = "✓ profile",
        ["Proc.CardLoadTip"] = "Attach if the game is running, or launch it automatically",
        ["Proc.CardRenameTip"] = "Rename profile",
        ["Proc.CardSteamTip"] = "Fetch official Steam cover",
        ["Proc.CardDeleteTip"] = "Delete this profile",
        ["Proc.GameCardTip"] = "Click to launch this game and attach SoloTweak automatically",
        ["Proc.RemoveLocalName"] = "Remove this local game",
        ["Proc.RemoveLocalTip"] = "Remove this local game from the library (deletes no files)",
        ["Proc.MigrateTip"] = "Automatically relocate pointer chains to the running game build",
        ["Proc.DeleteTip"] = "Permanently delete this profile from your library",
        // --- scan page (labels/options)
        ["Scan.TypeAuto"] = "Auto (recommended)",
        ["Scan.TypeAll"] = "All number formats",
        ["Scan.TypeFloat"] = "Decimal (float)",
        ["Scan.TypeByte"] = "Small positive 0..255 (byte)",
        ["Scan.TypeSByte"] = "Small integer -128..127 (sbyte)",
        ["Scan.TypeInt16"] = "Short integer (int16)",
        ["Scan.TypeInt32"] = "Standard integer (int32)",
        ["Scan.TypeInt64"] = "Large integer (int64)",
        ["Scan.TypeDouble"] = "High-precision decimal (double)",
        ["Scan.PresetHealth"] = "Health",
        ["Scan.PresetStamina"] = "Stamina",
        ["Scan.PresetCurrency"] = "Currency",
        ["Scan.PresetAmmo"] = "Ammo",
        ["Scan.ExactHint"] = "Value (100), range (10..500) or delta (+50 / -15)…",
        ["Scan.Near256k"] = "±256 KB (same object)",
        ["Scan.Near16m"] = "±16 MB (nearby pool)",
        ["Scan.TryHint"] = "Test value (e.g. 9999)",
        ["Scan.ActSet"] = "Set value (write once)",
        ["Scan.ActFreeze"] = "Freeze: lock to a fixed value",
        ["Scan.ActFloor"] = "Floor: fixed minimum (e.g. ≥ 100)",
        ["Scan.ActRatchet"] = "Ratchet: keep your highest value (never drops)",
        ["Scan.ActAdd"] = "Add: +N or -N on each trigger",
        ["Scan.ActValHint"] = "Target value or amount…",
        // --- run page
        ["Run.ClampNeighbors"] = "🔍 Inspect nearby values (live)",
        ["Run.ClampAlign"] = "Align target",
        ["Run.ClampDismiss"] = "Dismiss",
        ["Run.CoachHuntBtn"] = "Bar looks frozen but I still lose health → Hunt real scale (2..10000)",
        // --- watch box
        ["Watch.Title"] = "Visual Watch Box",
        ["Watch.ModeBar"] = "Bar",
        ["Watch.FrameBar"] = "Frame your bar then ▶",
        ["Watch.FrameNum"] = "Frame the number then ▶",
        // --- neighbors panel
        ["Nb.Title"] = "Nearby values (live)",
        ["Nb.Subtitle"] = "Play for 2 seconds (sprint, hit, heal…): values changing in-game light up live. No full rescan needed!",
        ["Nb.DetectBtn"] = "📡 What just moved? (6 s)",
        ["Nb.RefreshBtn"] = "⟳ Refresh",
        ["Nb.MovedBadge"] = "← moved",
        ["Nb.FooterNote"] = "Derived tweaks automatically inherit stable pointer chains from the parent tweak.",
        ["Nb.CloseBtn"] = "Close",
        // --- hotkeys
        ["Hk.WindowTitle"] = "Hotkeys",
        ["Hk.Title"] = "Global hotkeys",
        ["Hk.Subtitle"] = "Captured globally even while the game has focus (low-level hook, zero injection). Click 'Edit' then press the new shortcut.",
        ["Hk.ColAction"] = "Action",
        ["Hk.ColShortcut"] = "Shortcut",
        ["Hk.ColEdit"] = "Edit",
        ["Hk.ColClear"] = "Clear",
        ["Hk.Suppress"] = "Block keys from reaching the game (avoids conflicts with game controls)",
        ["Hk.Reset"] = "Defaults",
        ["Hk.Azerty"] = "Laptop AZERTY",
        ["Hk.Save"] = "Save",
        ["Hk.Close"] = "Close",
        // --- rename dialog
        ["Ren.Title"] = "Rename",
        ["Ren.Prompt"] = "Profile name",
        ["Ren.Cancel"] = "Cancel",
        ["Ren.Ok"] = "Rename"
    };

    /// <summary>
    /// French texts for the community catalogue: consent, search banner, status and refusal
    /// reasons, the share and vote panels, and the read-only preview. This is the last French table
    /// Lookup tries. Keys such as "Cat.St.not_found" and "Prev.Issue.ChainBroken" end in a code
    /// spelled exactly as shown: snake case for the status and reason keys, Pascal case for the
    /// issue keys. Because lookup is ordinal, a key built from such a code must keep that spelling,
    /// or the key itself is returned. "Cat.ShareCheat" takes six arguments, {0} to {5}.
    /// </summary>
    static readonly Dictionary<string, string> FrCatalogStrings = new(StringComparer.Ordinal)
    {
        // --- community catalog
        ["Cat.ConsentText"] = "Chercher automatiquement des trainers partagés par la communauté quand tu attaches un jeu ? Seuls le nom de l'exécutable, sa version et sa taille sont envoyés et, pour les moteurs génériques (RPG Maker, émulateurs), l'identifiant du jeu dans ta boutique (Steam, Epic, GOG) ou, sans boutique, une empreinte d'un fichier de données du jeu. Modifiable dans ✦ Pro.",
        ["Cat.ConsentOn"] = "Recherche communautaire automatique activée (modifiable dans ✦ Pro).",
        ["Cat.ConsentOff"] = "Recherche communautaire automatique désactivée : le bouton « Chercher » reste disponible.",
        ["Lic.CatalogOpt"] = "Chercher automatiquement les trainers communautaires après l'attachement (opt-in · envoie seulement le nom, la version et la taille de l'exécutable et, pour un moteur générique, l'identifiant du jeu dans ta boutique ou une empreinte d'un fichier de données du jeu)",
        ["Cat.BannerTitle"] = "Catalogue communautaire",
        ["Lic.RewardBtn"] = "🎁 Récupérer ma récompense d'auteur",
        ["Lic.RewardNone"] = "Pas encore de récompense pour cette installation : un modérateur offre 12 mois de Pro aux auteurs de 3 trainers éprouvés.",
        ["Lic.RewardFail"] = "Récompense indisponible pour l'instant (réseau, catalogue ou anti-cheat actif). Réessaie plus tard.",
        ["Cat.Searching"] = "Recherche de trainers communautaires pour ce build…",
        ["Cat.SearchPrompt"] = "Cherche un trainer partagé par la communauté pour ce build (envoie seulement le nom, la version et la taille de l'exécutable et, pour un moteur générique comme RPG Maker, l'identifiant du jeu dans ta boutique ou une empreinte d'un fichier de données du jeu).",
        ["Cat.SearchBtn"] = "Chercher",
        ["Cat.PreviewBtn"] = "Aperçu",
        ["Cat.ScanBtn"] = "Scanner moi-même",
        ["Cat.HideTip"] = "Masquer ce bandeau",
        ["Cat.NoneFound"] = "Aucun trainer communautaire pour ce build pour l'instant.",
        ["Cat.LookupFailed"] = "Catalogue : {0}. L'app reste 100 % fonctionnelle hors ligne.",
        ["Cat.AntiCheatBlocked"] = "Anti-cheat détecté : le catalogue communautaire est désactivé pour ce jeu.",
        ["Cat.NoEndpoint"] = "Catalogue communautaire indisponible dans cette installation.",
        ["Cat.PendingLink"] = "Lien de trainer partagé reçu : attache son jeu pour ouvrir l'aperçu.",
        ["Cat.FoundOne"] = "1 trainer communautaire pour ce build",
        ["Cat.FoundMany"] = "{0} trainers communautaires pour ce build",
        ["Cat.Score"] = "({0} % de réussite)",
        ["Cat.NearOne"] = "1 trainer communautaire pour un build proche : migration proposée",
        ["Cat.NearMany"] = "{0} trainers communautaires pour un build proche : migration proposée",
        ["Cat.AntiCheatOff"] = "Fonctionne seulement quand l'anti-cheat n'est pas lancé, jamais en ligne.",
        ["Cat.St.ok"] = "réussi",
        ["Cat.St.not_found"] = "trainer introuvable (retiré ?)",
        ["Cat.St.disabled"] = "désactivé",
        ["Cat.St.offline"] = "serveur injoignable",
        ["Cat.St.rejected"] = "refusé par le serveur",
        ["Cat.St.rate_limited"] = "trop de demandes, réessaie plus tard",
        ["Cat.St.invalid"] = "réponse illisible",
        ["Cat.St.consent"] = "accord « Catalogue communautaire » requis",
        ["Cat.Why.not_proven"] = "le trainer doit avoir fonctionné sur au moins 2 lancements du jeu",
        ["Cat.Why.community_source"] = "ces réglages viennent tous du catalogue : ils ne se repartagent pas",
        ["Cat.Why.anticheat_active"] = "anti-cheat détecté : rien n'est partagé",
        ["Cat.Why.envelope_size"] = "trainer trop volumineux pour le catalogue",
        ["Cat.Why.other"] = "partage impossible ({0})",
        ["Cat.ShareBuild"] = "Jeu : {0} · version {1} · {2} octets",
        ["Cat.ShareStore"] = "Id de jeu vérifié (boutique ou empreinte) : {0}",
        ["Cat.ShareCheat"] = "{0} · {1} · {2} · {3} chaîne(s) : {4} · {5} miroir(s)",
        ["Cat.ShareDropped"] = "Restent seulement sur ce PC (aucune chaîne portable) : {0}",
        ["Cat.ShareImported"] = "Importés du catalogue, jamais repartagés : {0}",
        ["Cat.ShareExtras"] = "Aussi envoyés : ta clé publique d'auteur (anonyme, sans compte) et la date d'envoi. Jamais : raccourcis, épingles, chemins, nom du PC, jaquette.",
        ["Share.Title"] = "Partager avec la communauté",
        ["Share.Subtitle"] = "Voici exactement ce qui quitte ton PC. Rien ne part avant ton clic sur « Publier ».",
        ["Share.JsonLabel"] = "Trainer nettoyé (envoyé tel quel)",
        ["Share.Publish"] = "Publier",
        ["Share.Cancel"] = "Annuler",
        ["Share.Sending"] = "Envoi en cours…",
        ["Share.Ok"] = "✓ Envoyé (id {0}). Il sera visible après la vérification d'un modérateur.",
        ["Share.Refused"] = "✗ Partage refusé : {0}",
        ["Share.NoIdentity"] = "✗ Impossible de créer ta clé d'auteur locale (disque ou chiffrement Windows indisponible).",
        ["Run.ShareBtn"] = "Partager",
        ["Run.ShareTip"] = "Partager ce trainer nettoyé avec la communauté : tu vois exactement ce qui part avant d'envoyer",
        ["Run.VoteText"] = "Trainer communautaire : il marche chez toi ?",
        ["Run.VoteYes"] = "Ça marche",
        ["Run.VoteNo"] = "Ça ne marche pas",
        ["Run.VoteThanks"] = "Merci, ton retour anonyme est envoyé.",
        ["Run.VoteFailed"] = "Retour non envoyé : {0}",
        ["Prev.Title"] = "Aperçu du trainer communautaire",
        ["Prev.Subtitle"] = "Lecture seule : rien n'est écrit dans le jeu. Compare chaque valeur avec ce que le jeu affiche avant d'importer.",
        ["Prev.Loading"] = "Téléchargement et lecture des valeurs…",
        ["Prev.ColName"] = "Réglage",
        ["Prev.ColOp"] = "Action",
        ["Prev.ColValue"] = "Valeur lue",
        ["Prev.ColState"] = "État",
        ["Prev.Import"] = "Importer",
        ["Prev.MigrateImport"] = "Migrer vers ce build",
        ["Prev.Close"] = "Fermer",
        ["Prev.Exact"] = "Build identique : prêt à importer (seuls les réglages OK, raccourcis F5 à F12 libres, rien ne s'active seul).",
        ["Prev.Near"] = "Build proche : migre d'abord les chaînes vers ce build, vérifie les nouvelles valeurs, puis importe.",
        ["Prev.Migrated"] = "Chaînes migrées vers ce build : compare ces valeurs avec le jeu, puis clique « Importer ». Seuls les réglages OK sont importés.",
        ["Prev.WrongGame"] = "Ce trainer est pour un autre jeu : rien n'est proposé.",
        ["Prev.Invalid"] = "Trainer refusé ({0}).",
        ["Prev.NoGame"] = "Attache d'abord le jeu de ce trainer pour voir ses valeurs.",
        ["Prev.Summary"] = "{0}/{1} réglage(s) lisible(s) avec une valeur plausible.",
        ["Prev.Migrating"] = "Migration des chaînes vers ce build…",
        ["Prev.MigrateEmpty"] = "Aucun réglage n'a pu être migré vers ce build : import annulé.",
        ["Prev.Imported"] = "✓ Trainer communautaire importé : {0} réglage(s), rien n'est activé. Clique « Charger » pour l'utiliser.",
        ["Prev.ImportFailed"] = "✗ Import impossible : {0}",
        ["Prev.Skipped"] = "Déjà dans ton trainer, gardés tels quels : {0}",
        ["Prev.Issue.None"] = "OK",
        ["Prev.Issue.AntiCheatActive"] = "anti-cheat actif",
        ["Prev.Issue.NoChain"] = "aucune chaîne",
        ["Prev.Issue.ModuleNotLoaded"] = "module absent",
        ["Prev.Issue.ChainBroken"] = "chaîne cassée",
        ["Prev.Issue.KeyMismatch"] = "structure différente",
        ["Prev.Issue.Implausible"] = "valeur invraisemblable",
        ["Prev.Issue.OutOfPreviewRange"] = "hors de la plage attendue",
        ["Prev.Issue.Unreadable"] = "illisible",
        ["Prev.Issue.AlreadyInTrainer"] = "déjà dans ton trainer"
    };

    /// <summary>
    /// English twin of FrCatalogStrings, and the last table tried before Lookup gives up and
    /// returns the key. If "Cat.ShareCheat" is formatted with fewer than six arguments,
    /// string.Format throws FormatException and F shows this template unfilled instead. The same
    /// holds for "Wall.MigrationPreview" with fewer than three.
    /// </summary>
    static readonly Dictionary<string, string> EnCatalogStrings = new(StringComparer.Ordinal)
    {
        // --- community catalog
        ["Cat.ConsentText"] = "Automatically look for community-shared trainers when you attach a game? Only the executable name, version and size are sent, plus, for generic engines (RPG Maker, emulators), the game's id in your store (Steam, Epic, GOG) or, without a store, a fingerprint of one of the game's data files. Change anytime in ✦ Pro.",
        ["Cat.ConsentOn"] = "Automatic community lookup enabled (changeable in ✦ Pro).",
        ["Cat.ConsentOff"] = "Automatic community lookup disabled: the 'Search' button stays available.",
        ["Lic.CatalogOpt"] = "Automatically look for community trainers after attaching (opt-in · sends only the executable name, version and size, plus the game's store id or a fingerprint of a game data file for a generic engine)",
        ["Cat.BannerTitle"] = "Community catalog",
        ["Lic.RewardBtn"] = "🎁 Claim my author reward",
        ["Lic.RewardNone"] = "No reward for this install yet: a moderator grants 12 months of Pro to authors of 3 proven trainers.",
        ["Lic.RewardFail"] = "Reward unavailable right now (network, catalog or an active anti-cheat). Try again later.",
        ["Cat.Searching"] = "Looking for community trainers for this build…",
        ["Cat.SearchPrompt"] = "Look for a community-shared trainer for this build (sends only the executable name, version and size, plus the game's store id or a fingerprint of a game data file for a generic engine like RPG Maker).",
        ["Cat.SearchBtn"] = "Search",
        ["Cat.PreviewBtn"] = "Preview",
        ["Cat.ScanBtn"] = "Scan myself",
        ["Cat.HideTip"] = "Hide this banner",
        ["Cat.NoneFound"] = "No community trainer for this build yet.",
        ["Cat.LookupFailed"] = "Catalog: {0}. The app stays 100% functional offline.",
        ["Cat.AntiCheatBlocked"] = "Anti-cheat detected: the community catalog is disabled for this game.",
        ["Cat.NoEndpoint"] = "Community catalog unavailable in this installation.",
        ["Cat.PendingLink"] = "Shared trainer link received: attach its game to open the preview.",
        ["Cat.FoundOne"] = "1 community trainer for this build",
        ["Cat.FoundMany"] = "{0} community trainers for this build",
        ["Cat.Score"] = "({0}% success)",
        ["Cat.NearOne"] = "1 community trainer for a nearby build: migration offered",
        ["Cat.NearMany"] = "{0} community trainers for a nearby build: migration offered",
        ["Cat.AntiCheatOff"] = "Works only while the anti-cheat is not running, never online.",
        ["Cat.St.ok"] = "done",
        ["Cat.St.not_found"] = "trainer not found (removed?)",
        ["Cat.St.disabled"] = "disabled",
        ["Cat.St.offline"] = "server unreachable",
        ["Cat.St.rejected"] = "refused by the server",
        ["Cat.St.rate_limited"] = "too many requests, try again later",
        ["Cat.St.invalid"] = "unreadable answer",
        ["Cat.St.consent"] = "'Community catalog' consent required",
        ["Cat.Why.not_proven"] = "the trainer must have worked on at least 2 game launches",
        ["Cat.Why.community_source"] = "these tweaks all come from the catalog: they are not shared again",
        ["Cat.Why.anticheat_active"] = "anti-cheat detected: nothing is shared",
        ["Cat.Why.envelope_size"] = "trainer too large for the catalog",
        ["Cat.Why.other"] = "cannot share ({0})",
        ["Cat.ShareBuild"] = "Game: {0} · version {1} · {2} bytes",
        ["Cat.ShareStore"] = "Verified game id (store or fingerprint): {0}",
        ["Cat.ShareCheat"] = "{0} · {1} · {2} · {3} chain(s): {4} · {5} mirror(s)",
        ["Cat.ShareDropped"] = "Stay on this PC only (no portable chain): {0}",
        ["Cat.ShareImported"] = "Imported from the catalog, never shared again: {0}",
        ["Cat.ShareExtras"] = "Also sent: your public author key (anonymous, no account) and the upload date. Never: hotkeys, pins, paths, PC name, cover art.",
        ["Share.Title"] = "Share with the community",
        ["Share.Subtitle"] = "This is exactly what leaves your PC. Nothing is sent before you click 'Publish'.",
        ["Share.JsonLabel"] = "Sanitized trainer (sent as is)",
        ["Share.Publish"] = "Publish",
        ["Share.Cancel"] = "Cancel",
        ["Share.Sending"] = "Sending…",
        ["Share.Ok"] = "✓ Sent (id {0}). It will be visible once a moderator has checked it.",
        ["Share.Refused"] = "✗ Share refused: {0}",
        ["Share.NoIdentity"] = "✗ Could not create your local author key (disk or Windows encryption unavailable).",
        ["Run.ShareBtn"] = "Share",
        ["Run.ShareTip"] = "Share this sanitized trainer with the community: you see exactly what leaves before sending",
        ["Run.VoteText"] = "Community trainer: does it work for you?",
        ["Run.VoteYes"] = "It works",
        ["Run.VoteNo"] = "It doesn't work",
        ["Run.VoteThanks"] = "Thanks, your anonymous feedback was sent.",
        ["Run.VoteFailed"] = "Feedback not sent: {0}",
        ["Prev.Title"] = "Community trainer preview",
        ["Prev.Subtitle"] = "Read-only: nothing is written to the game. Compare each value with what the game shows before importing.",
        ["Prev.Loading"] = "Downloading and reading values…",
        ["Prev.ColName"] = "Tweak",
        ["Prev.ColOp"] = "Action",
        ["Prev.ColValue"] = "Value read",
        ["Prev.ColState"] = "State",
        ["Prev.Import"] = "Import",
        ["Prev.MigrateImport"] = "Migrate to this build",
        ["Prev.Close"] = "Close",
        ["Prev.Exact"] = "Same build: ready to import (only the OK tweaks, free F5 to F12 hotkeys, nothing turns on by itself).",
        ["Prev.Near"] = "Nearby build: migrate the chains to this build first, check the new values, then import.",
        ["Prev.Migrated"] = "Chains migrated to this build: compare these values with the game, then click 'Import'. Only the OK tweaks are imported.",
        ["Prev.WrongGame"] = "This trainer is for another game: nothing is offered.",
        ["Prev.Invalid"] = "Trainer refused ({0}).",
        ["Prev.NoGame"] = "Attach this trainer's game first to see its values.",
        ["Prev.Summary"] = "{0}/{1} tweak(s) readable with a plausible value.",
        ["Prev.Migrating"] = "Migrating chains to this build…",
        ["Prev.MigrateEmpty"] = "No tweak could be migrated to this build: import cancelled.",
        ["Prev.Imported"] = "✓ Community trainer imported: {0} tweak(s), nothing is enabled. Click 'Load' to use it.",
        ["Prev.ImportFailed"] = "✗ Import failed: {0}",
        ["Prev.Skipped"] = "Already in your trainer, kept as they are: {0}",
        ["Prev.Issue.None"] = "OK",
        ["Prev.Issue.AntiCheatActive"] = "anti-cheat active",
        ["Prev.Issue.NoChain"] = "no chain",
        ["Prev.Issue.ModuleNotLoaded"] = "module missing",
        ["Prev.Issue.ChainBroken"] = "broken chain",
        ["Prev.Issue.KeyMismatch"] = "different structure",
        ["Prev.Issue.Implausible"] = "implausible value",
        ["Prev.Issue.OutOfPreviewRange"] = "outside the expected range",
        ["Prev.Issue.Unreadable"] = "unreadable",
        ["Prev.Issue.AlreadyInTrainer"] = "already in your trainer"
    };

    /// <summary>Raised after <see cref="Set"/> or <see cref="Toggle"/> changes the language.</summary>
    public static event Action<AppLang>? Changed;

    /// <summary>
    /// Casts the volatile int back to the enum. Each access reads the field afresh, so two reads in
    /// one method can differ if Set or Toggle runs on another thread in between; read it once into
    /// a local when several decisions must agree.
    /// </summary>
    public static AppLang Current => (AppLang)_current;
    /// <summary>
    /// True only when the stored value is exactly AppLang.En; every other value counts as French in
    /// Code, Pick and Lookup.
    /// </summary>
    public static bool IsEn => Current == AppLang.En;
    /// <summary>
    /// Reads the field separately from IsEn, so testing IsEn and then IsFr during a switch can see
    /// two different languages, even both false or both true across the two reads.
    /// </summary>
    public static bool IsFr => Current == AppLang.Fr;

    /// <summary>Language code stored in the settings file ("fr" / "en").</summary>
    public static string Code => Current == AppLang.En ? "en" : "fr";

    /// <summary>
    /// Initial language: <see cref="BrandLangVariable"/>, then
    /// <see cref="LegacyLangVariable"/> if set, otherwise French on French
    /// systems and English elsewhere.
    /// </summary>
    public static AppLang DetectDefault()
    {
        // Checked first. TryParse returns false for an unset (null) or unrecognised value, so a
        // value of "de" falls through to the legacy variable rather than forcing English.
        if (TryParse(Environment.GetEnvironmentVariable(BrandLangVariable), out var brand)) return brand;
        // Consulted only when the first variable is missing or not a recognised code; with the
        // first set to "xx" and this one to "FR", the result is French.
        if (TryParse(Environment.GetEnvironmentVariable(LegacyLangVariable), out var legacy)) return legacy;
        // Compares only the two-letter language part of the UI culture, case-insensitively. fr-CA
        // and fr-CH both give "fr" and French, while de-DE or the invariant culture give other
        // codes and fall to English. ResolveStartup repeats this rule, so keep the two in step.
        return string.Equals(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName, "fr",
            StringComparison.OrdinalIgnoreCase) ? AppLang.Fr : AppLang.En;
    }

    /// <summary>
    /// Effective startup language: SOLOTWEAK_LANG env var, then the legacy
    /// GAMETRAINER_LANG > saved choice > system culture.
    /// </summary>
    public static AppLang ResolveStartup(string? savedCode)
    {
        // Same first step as DetectDefault, so an environment override always beats the saved
        // choice stored in settings.
        if (TryParse(Environment.GetEnvironmentVariable(BrandLangVariable), out var brand)) return brand;
        // Legacy variable, tried only when the first one is unset or holds a code TryParse
        // rejects.
        if (TryParse(Environment.GetEnvironmentVariable(LegacyLangVariable), out var legacy)) return legacy;
        // The saved code goes through the same TryParse, so "EN", " fr-ca " and "en-GB" all count.
        // Null, an empty string or an unknown code like "de" fall through to the system culture. A
        // saved "en" on a French system therefore gives English, and a saved "fr" with the first
        // variable set to "en" gives English too.
        if (TryParse(savedCode, out var saved)) return saved;
        // Final fallback, the same as DetectDefault's. With no variables and no usable saved code,
        // both methods return the same language.
        return string.Equals(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName, "fr",
            StringComparison.OrdinalIgnoreCase) ? AppLang.Fr : AppLang.En;
    }

    /// <summary>
    /// Accepts a fixed set of spellings and reports whether the code matched; the out value is
    /// meaningful only when it returns true.
    /// </summary>
    public static bool TryParse(string? code, out AppLang lang)
    {
        // Null stays null through the conditional chain and then matches nothing below. Trimming
        // plus invariant lower-casing turns " FR-ca " into "fr-ca", and the invariant casing keeps
        // the result the same whatever the system culture is.
        var c = code?.Trim().ToLowerInvariant();
        // Exact match only, on the bare code and four regional forms. Other regions such as
        // "fr-lu", underscore forms such as "fr_ca", and names such as "french" are rejected.
        if (c == "fr" || c == "fr-fr" || c == "fr-ca" || c == "fr-be" || c == "fr-ch") { lang = AppLang.Fr; return true; }
        // Same rule for English: "en-nz" or "english" do not match and the method returns false.
        if (c == "en" || c == "en-us" || c == "en-gb" || c == "en-ca" || c == "en-au") { lang = AppLang.En; return true; }
        // An out parameter must be assigned on every path. English is written here, but callers
        // such as ResolveStartup use it only after a true return, so this value never becomes the
        // language.
        lang = AppLang.En;
        return false;
    }

    /// <summary>Switch the application language (re-render via <see cref="Changed"/>).</summary>
    public static void Set(AppLang lang)
    {
        // Cast to int so the value can go through Interlocked.
        var v = (int)lang;
        // Exchange stores the new value and returns the old one in a single atomic step. If they
        // are equal nothing changed, so no event is raised and screens are not redrawn for
        // nothing; for example, Set(Fr) while already French returns here.
        if (Interlocked.Exchange(ref _current, v) == v) return;
        // Raised on the calling thread after the new value is stored, so handlers that call T or
        // read Current already see the new language. The null-conditional call skips the raise
        // when nobody has subscribed.
        Changed?.Invoke(lang);
    }

    /// <summary>Flip FR/EN and return the new language (header button).</summary>
    public static AppLang Toggle()
    {
        // old is the value read and target its flipped value. Both outlive the loop so the result
        // and the event use the value this call actually wrote.
        int old, target;
        // Compare-and-swap loop. It retries until no other thread changed the field between the
        // read and the write, so each Toggle flips exactly once. Two concurrent Toggles starting
        // from English therefore end on English, and each raises Changed once with the value it
        // wrote.
        do
        {
            // Volatile read of the latest stored value, taken again on every retry.
            old = _current;
            // En flips to Fr. Any value other than En flips to En, so a stored value that is
            // neither language still ends in English after one Toggle.
            target = old == (int)AppLang.En ? (int)AppLang.Fr : (int)AppLang.En;
        } while (Interlocked.CompareExchange(ref _current, target, old) != old);

        // Built from target rather than from a fresh read of Current, so the returned language is
        // the one this call wrote even if another thread changes it right afterwards.
        var nl = (AppLang)target;
        // Unlike Set, raised on every call, because a successful swap always changes the stored
        // value.
        Changed?.Invoke(nl);
        return nl;
    }

    /// <summary>
    /// Inline pick: English when the current language is EN, French otherwise.
    /// Used for one-off bilingual strings that do not warrant a key.
    /// </summary>
    public static string Pick(string fr, string en) => Current == AppLang.En ? en : fr;

    /// <summary>
    /// Resolve a catalogued UI string.
    /// Missing keys fall back to the English text, then to the key itself.
    /// </summary>
    public static string T(string key) => Lookup(key, Current);

    /// <summary>Resolve a catalogued string with {0} placeholders replaced by the arguments.</summary>
    public static string F(string key, params object[] args)
    {
        // Read once so the template and the formatting culture come from the same language, even
        // if the language flips on another thread while F runs.
        var lang = Current;
        // A missing key yields the English text or the key itself, which is then formatted like
        // any other template; a key without placeholders just comes back unchanged.
        var template = Lookup(key, lang);
        // Null or empty args return the template untouched, so literal placeholders stay visible:
        // F("Cat.Score") in English gives "({0}% success)". Passing an explicit null array lands
        // here too, instead of reaching string.Format.
        if (args is not { Length: > 0 }) return template;
        // The try keeps a malformed template or a short argument list from throwing out of a UI or
        // worker call.
        try
        {
            // English uses the invariant culture and French uses fr-FR, which changes how numbers
            // and dates are written. A double 12.5 passed to "Cat.Score" gives "(12.5% success)"
            // in English and "(12,5 % de réussite)" in French. GetCultureInfo returns a cached
            // read-only culture, so repeated calls do not build new ones.
            return string.Format(lang == AppLang.En ? CultureInfo.InvariantCulture : CultureInfo.GetCultureInfo("fr-FR"),
                template, args);
        }
        catch (FormatException)
        {
            // A template that names an index beyond the arguments, such as "{2}" with two
            // arguments, or one with an unmatched brace makes string.Format throw FormatException.
            // The raw template is returned instead, so the user sees unfilled placeholders rather
            // than an error.
            return template;
        }
    }

    /// <summary>
    /// Walks the four tables of the requested language, then the four English tables, and returns
    /// the first text found.
    /// </summary>
    static string Lookup(string key, AppLang lang)
    {
        // Null or empty keys give an empty string, not the key, so a blank label stays blank. The
        // check must come first because Dictionary.TryGetValue throws on a null key.
        if (string.IsNullOrEmpty(key)) return string.Empty;
        // Current-language tables are tried in this order: main, UI, tip, catalogue. Any value
        // other than En selects the French set.
        var table = lang == AppLang.En ? EnStrings : FrStrings;
        // First hit wins. If the same key were present in two tables, the text in the
        // earlier-searched table would be used and the later one ignored.
        if (table.TryGetValue(key, out var value)) return value;

        // UI table second. For example, "Hk.Title" in French misses FrStrings and is found here as
        // "Raccourcis clavier".
        var uiTable = lang == AppLang.En ? EnUiStrings : FrUiStrings;
        // Returned as soon as it is found, so the tip table is never consulted for a key this
        // table holds.
        if (uiTable.TryGetValue(key, out var uiValue)) return uiValue;

        // Tip table third, for tooltips, accessible names and the update-dialog texts.
        var tipTable = lang == AppLang.En ? EnTipStrings : FrTipStrings;
        // A match here returns before the catalogue table is searched.
        if (tipTable.TryGetValue(key, out var tipValue)) return tipValue;

        // Catalogue table last for the requested language.
        var catalogTable = lang == AppLang.En ? EnCatalogStrings : FrCatalogStrings;
        // Beyond this point the requested language has no text for the key.
        if (catalogTable.TryGetValue(key, out var catValue)) return catValue;

        // English fallback, searched in the same order. In English mode these checks repeat the
        // searches above and miss again, which costs only time. A key present only in EnUiStrings,
        // requested in French, returns its English text from the second check below.
        if (EnStrings.TryGetValue(key, out var enValue)) return enValue;
        // Second English fallback: the UI table.
        if (EnUiStrings.TryGetValue(key, out var enUiValue)) return enUiValue;
        // Third English fallback: the tip table.
        if (EnTipStrings.TryGetValue(key, out var enTipValue)) return enTipValue;
        // Last English fallback: the catalogue table.
        if (EnCatalogStrings.TryGetValue(key, out var enCatValue)) return enCatValue;

        // Nothing was found anywhere, so the key itself is returned: T("Foo.Bar") gives "Foo.Bar",
        // which makes a missing entry visible on screen instead of blank.
        return key;
    }

    /// <summary>
    /// Short display name for an action code, chosen inline through Pick instead of through the
    /// tables. Matching is ordinal and case-sensitive, so "Freeze", null or any unknown code falls
    /// to the default and shows "Set" or "Écrire". "subtract" has no Scan.Act* entry in the tables
    /// and is named only here.
    /// </summary>
    public static string OperationName(string op) => op switch
    {
        "freeze" => Pick("Figer", "Freeze"),
        "floor" => Pick("Plancher", "Floor"),
        "ratchet" => Pick("Cliquet", "Ratchet"),
        "add" => Pick("Ajouter", "Add"),
        "subtract" => Pick("Retirer", "Subtract"),
        _ => Pick("Écrire", "Set")
    };

    /// <summary>All catalogued entries of one language, for consistency testing.</summary>
    internal static IEnumerable<KeyValuePair<string, string>> AllEntries(AppLang lang) =>
        (lang == AppLang.En ? EnStrings : FrStrings).Concat(
            (lang == AppLang.En ? EnUiStrings : FrUiStrings)).Concat(
                (lang == AppLang.En ? EnTipStrings : FrTipStrings)).Concat(
                    (lang == AppLang.En ? EnCatalogStrings : FrCatalogStrings));
}
