/*
 * Maps physical key codes to the text each key yields, with index 0 of each value as the unshifted
 * output and index 1 as the shifted one. KeyRows gives the key codes in row order, and each layout
 * dictionary is built once, from code/unshifted/shifted triples, by the helper D. For returns
 * Qwerty only for the exact string "english"; any other value, null included, gets Inscript. The
 * AltGr layer lists only some keys and has no entry for most letter keys, so a lookup there with a
 * code from KeyRows can miss and should use TryGetValue.
 */
using System.Collections.Generic;

namespace GALBERIX.Core.Keyboards
{
    /// <summary>
    /// Keyboard layout maps + per-language layout lookup. Every layout maps a physical key code
    /// to the characters the key yields (unshifted / shifted).
    /// </summary>
    public static class Layouts
    {
        /// <summary>Physical key codes in row order.</summary>
        public static readonly string[][] KeyRows = new[]
        {
            new[] { "Backquote","Digit1","Digit2","Digit3","Digit4","Digit5","Digit6","Digit7","Digit8","Digit9","Digit0","Minus","Equal" },
            new[] { "KeyQ","KeyW","KeyE","KeyR","KeyT","KeyY","KeyU","KeyI","KeyO","KeyP","BracketLeft","BracketRight","Backslash" },
            new[] { "KeyA","KeyS","KeyD","KeyF","KeyG","KeyH","KeyJ","KeyK","KeyL","Semicolon","Quote" },
            new[] { "KeyZ","KeyX","KeyC","KeyV","KeyB","KeyN","KeyM","Comma","Period","Slash" },
        };

        /// <summary>
        /// Turns each (code, unshifted, shifted) triple into one dictionary entry whose value is a
        /// two-element array. For example, ("KeyQ","q","Q") gives d["KeyQ"] = {"q","Q"}. Calling it
        /// with no triples returns an empty dictionary.
        /// </summary>
        static Dictionary<string, string[]> D(params (string, string, string)[] rows)
        {
            // Each call builds a new dictionary, so every layout field holds its own instance.
            var d = new Dictionary<string, string[]>();
            // The indexer assignment overwrites instead of throwing, so if a key code appears
            // twice the later triple wins and the earlier one is lost.
            foreach (var r in rows) d[r.Item1] = new[] { r.Item2, r.Item3 };
            return d;
        }

        /// <summary>QWERTY for English, InScript for every other language.</summary>
        public static Dictionary<string, string[]> For(string language) =>
            language == "english" ? Qwerty : Inscript;

        /// <summary>US-style QWERTY.</summary>
        public static readonly Dictionary<string, string[]> Qwerty = D(
            ("Backquote","`","~"),("Digit1","1","!"),("Digit2","2","@"),("Digit3","3","#"),("Digit4","4","$"),
            ("Digit5","5","%"),("Digit6","6","^"),("Digit7","7","&"),("Digit8","8","*"),("Digit9","9","("),("Digit0","0",")"),
            ("Minus","-","_"),("Equal","=","+"),
            ("KeyQ","q","Q"),("KeyW","w","W"),("KeyE","e","E"),("KeyR","r","R"),("KeyT","t","T"),("KeyY","y","Y"),
            ("KeyU","u","U"),("KeyI","i","I"),("KeyO","o","O"),("KeyP","p","P"),
            ("BracketLeft","[","{"),("BracketRight","]","}"),("Backslash","\\","|"),
            ("KeyA","a","A"),("KeyS","s","S"),("KeyD","d","D"),("KeyF","f","F"),("KeyG","g","G"),
            ("KeyH","h","H"),("KeyJ","j","J"),("KeyK","k","K"),("KeyL","l","L"),("Semicolon",";",":"),("Quote","'","\""),
            ("KeyZ","z","Z"),("KeyX","x","X"),("KeyC","c","C"),("KeyV","v","V"),("KeyB","b","B"),
            ("KeyN","n","N"),("KeyM","m","M"),("Comma",",","<"),("Period",".",">"),("Slash","/","?")
        );

        /// <summary>InScript — the standard Devanagari keyboard (unshifted / shifted).</summary>
        public static readonly Dictionary<string, string[]> Inscript = D(
            ("Backquote","ॊ","ऒ"),("Digit1","1","ऍ"),("Digit2","2","ॅ"),("Digit3","3","्र"),("Digit4","4","र्"),
            ("Digit5","5","ज्ञ"),("Digit6","6","त्र"),("Digit7","7","क्ष"),("Digit8","8","श्र"),("Digit9","9","("),("Digit0","0",")"),
            ("Minus","-","ः"),("Equal","ृ","ऋ"),
            ("KeyQ","ौ","औ"),("KeyW","ै","ऐ"),("KeyE","ा","आ"),("KeyR","ी","ई"),("KeyT","ू","ऊ"),
            ("KeyY","ब","भ"),("KeyU","ह","ङ"),("KeyI","ग","घ"),("KeyO","द","ध"),("KeyP","ज","झ"),
            ("BracketLeft","ड","ढ"),("BracketRight","़","ञ"),("Backslash","ॉ","ऑ"),
            ("KeyA","ो","ओ"),("KeyS","े","ए"),("KeyD","्","अ"),("KeyF","ि","इ"),("KeyG","ु","उ"),
            ("KeyH","प","फ"),("KeyJ","र","ऱ"),("KeyK","क","ख"),("KeyL","त","थ"),("Semicolon","च","छ"),("Quote","ट","ठ"),
            ("KeyZ","ॆ","ऎ"),("KeyX","ं","ँ"),("KeyC","म","ण"),("KeyV","न","ऩ"),("KeyB","व","ऴ"),
            ("KeyN","ल","ळ"),("KeyM","स","श"),("Comma",",","ष"),("Period",".","।"),("Slash","य","य़")
        );

        /// <summary>InScript AltGr layer: Devanagari digits, Latin punctuation and ॐ.</summary>
        public static readonly Dictionary<string, string[]> InscriptAltGr = D(
            ("Backquote","`","~"),("Digit1","१","!"),("Digit2","२","@"),("Digit3","३","#"),("Digit4","४","$"),
            ("Digit5","५","%"),("Digit6","६","^"),("Digit7","७","&"),("Digit8","८","*"),("Digit9","९","("),("Digit0","०",")"),
            ("Minus","-","_"),("Equal","=","+"),
            ("BracketLeft","[","{"),("BracketRight","]","}"),("Backslash","\\","|"),
            ("Semicolon",";",":"),("Quote","'","\""),("KeyX","","ॐ"),("Comma",",","<"),("Period",".",">"),("Slash","/","?")
        );
    }
}
