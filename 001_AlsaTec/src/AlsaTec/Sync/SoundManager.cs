/*
 * Plays prompt sounds and reads text aloud. SoundManager keeps two fixed instances, one per
 * E_SOUND_COMPONENT value, and each holds at most one System.Media.SoundPlayer. Each new play
 * first stops and disposes that instance's current player. TTSManager builds the text, optionally
 * turning digits into Chinese numerals. It speaks the text through System.Speech, loaded by
 * reflection, and only logs the text when that type cannot be loaded.
 */
using System;
using System.IO;
using System.Media;
using System.Reflection;
using System.Text;

namespace AlsaTec
{
    /// <summary>
    /// 提示音：sound 目录下的 wav 文件，订单提示音的文件名为 E_ORDER_SOUND 的名称（如 新订单.wav）。
    /// 两个播放器（SoundPlayer、MediaPlayer）互不打断，都用 System.Media.SoundPlayer 播放。
    /// </summary>
    public class SoundManager : ISoundManager
    {
        /// <summary>
        /// The two instances differ only in the component value, which appears in log text.
        /// </summary>
        private static readonly SoundManager soundPlayer = new SoundManager(E_SOUND_COMPONENT.SoundPlayer);
        private static readonly SoundManager mediaPlayer = new SoundManager(E_SOUND_COMPONENT.MediaPlayer);

        private readonly E_SOUND_COMPONENT component;
        /// <summary>
        /// The player currently playing or looping. A new play replaces it, and Stop clears it.
        /// </summary>
        private SoundPlayer player;

        private SoundManager(E_SOUND_COMPONENT component)
        {
            this.component = component;
        }

        public static SoundManager GetSoundPlayer()
        {
            return soundPlayer;
        }

        public static SoundManager GetMediaPlayer()
        {
            return mediaPlayer;
        }

        public void Sound(E_ORDER_SOUND soundType)
        {
            Sound(soundType, false);
        }

        public void Sound(E_ORDER_SOUND soundType, bool isLoop)
        {
            // The file name is the enum member's name plus ".wav". For example, 新的口碑订单 gives
            // 新的口碑订单.wav in the sound folder.
            Play(soundType.ToString() + ".wav", isLoop);
        }

        public void Play(string fileName, bool isLoop)
        {
            // The path is built from the process's current directory, not from the directory of
            // the executable.
            PlaySpecifyPath(Directory.GetCurrentDirectory() + "\\sound\\" + fileName, isLoop);
        }

        public void PlaySpecifyPath(string path, bool isLoop, int playCount = 1)
        {
            lock (this)
            {
                // Stops before checking the file, so even a missing file silences the previous
                // sound.
                Stop();
                if (!File.Exists(path))
                {
                    Log.WriteLog("SoundManager(" + component.ToString() + "):未找到文件" + path);
                    return;
                }
                try
                {
                    player = new SoundPlayer(path);
                    // Looping plays until Stop. With playCount above 1 it plays synchronously: for
                    // example, 3 gives three PlaySync calls in a row, blocking the caller and
                    // holding the lock the whole time. A single play is asynchronous.
                    if (isLoop) player.PlayLooping();
                    else if (playCount <= 1) player.Play();
                    else for (int i = 0; i < playCount; i++) player.PlaySync();
                }
                catch (Exception e)
                {
                    Log.WriteLog("SoundManager PlaySpecifyPath(" + path + "):" + e.Message);
                }
            }
        }

        public void Stop()
        {
            // Takes and clears the field first, so a second Stop finds null and disposes nothing.
            // Errors from Stop or Dispose are swallowed.
            SoundPlayer p = player;
            player = null;
            if (p == null) return;
            try
            {
                p.Stop();
                p.Dispose();
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// 语音播报：本地设置 ttstype 选语音（E_TTS_TYE），用系统的语音合成（System.Speech）朗读，
    /// 系统没有语音合成时只记日志。isConvertToNum 时数字逐位读（12 读作 一二）。
    /// </summary>
    public class TTSManager : ITTSManager
    {
        public static readonly TTSManager Instance = new TTSManager();
        /// <summary>
        /// Indexed by digit value. For example, '7' - '0' = 7 picks 七.
        /// </summary>
        private const string Digits = "零一二三四五六七八九";

        public E_TTS_TYE VoiceType
        {
            get
            {
                E_TTS_TYE type;
                // Enum.TryParse accepts either a number or a member name. Unparseable text falls
                // back to WindowsSpeach. In this class the value appears only in a log message and
                // does not pick the voice.
                return Enum.TryParse(Common.getLocalSettings("ttstype", ((int)E_TTS_TYE.WindowsSpeach).ToString()), out type) ? type : E_TTS_TYE.WindowsSpeach;
            }
        }

        public void Play(string content)
        {
            Play(content, false);
        }

        public void Play(string content, bool isLoop)
        {
            Play(content, isLoop, false);
        }

        /// <summary>
        /// 朗读 playCount 遍（isLoop 时至少两遍）
        /// </summary>
        public void Play(string content, bool isLoop, bool isConvertToNum, int playCount = 1)
        {
            StringBuilder text = new StringBuilder();
            // Null content reads as empty. With isConvertToNum, "A12" becomes "A一二"; other
            // characters pass through unchanged.
            foreach (char c in content ?? "")
                text.Append(isConvertToNum && c >= '0' && c <= '9' ? Digits[c - '0'] : c);
            // Looping means at least two readings: isLoop with playCount 1 gives 2. Without
            // isLoop, a playCount of 0 or less gives no reading.
            int times = isLoop ? Math.Max(playCount, 2) : playCount;
            lock (this)
            {
                try
                {
                    // Loaded by its assembly-qualified name, so no compile-time reference is
                    // needed. Type.GetType returns null when the assembly is absent.
                    Type synthType = Type.GetType("System.Speech.Synthesis.SpeechSynthesizer, System.Speech, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35");
                    if (synthType == null)
                    {
                        Log.WriteLog("TTSManager(" + VoiceType.ToString() + ")：没有语音合成，未播报：" + text);
                        return;
                    }
                    // A new synthesizer is made and disposed on each call. Speak(string) is
                    // synchronous, so repeats run one after another and the lock stays held until
                    // all are done.
                    using (IDisposable synth = (IDisposable)Activator.CreateInstance(synthType))
                    {
                        MethodInfo speak = synthType.GetMethod("Speak", new[] { typeof(string) });
                        for (int i = 0; i < times; i++) speak.Invoke(synth, new object[] { text.ToString() });
                    }
                }
                catch (Exception e)
                {
                    Log.WriteLog("TTSManager Play():" + e.Message);
                }
            }
        }
    }
}
