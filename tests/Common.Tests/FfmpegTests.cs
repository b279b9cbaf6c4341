using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Common.ffmpeg;
using Xunit;

namespace Common.Tests
{
    public class FfmpegTests
    {
        private const string Picture = "-f lavfi -i testsrc=d=3:s=160x120:r=10";
        private const string Tone = "-f lavfi -i sine=d=3";

        private static string H264Aac(string path) => Support.MakeMedia(path, Picture + " " + Tone + " -c:v libx264 -c:a aac");

        [Fact]
        public void FfmpegIsReady_ComparesTheProgramWithItsMd5()
        {
            PublicConfig.FFMPEGFileMD5 = NewC.GetMD5HashFromFile(PublicConfig.FFMPEGFilePath);
            Assert.True(NewC.FfmpegIsReady());
            PublicConfig.FFMPEGFileMD5 = "00000000000000000000000000000000";
            Assert.False(NewC.FfmpegIsReady());
        }

        [Fact]
        public void Cffmpeg_FormatMp4_ReencodesTheFileInPlace()
        {
            string file = Support.MakeMedia(Path.Combine(Support.NewDir(), "in.mp4"), Picture + " " + Tone + " -c:v mpeg4 -c:a libmp3lame");

            Cffmpeg.FormatMp4(file);

            Assert.Equal(new[] { "h264", "aac" }, Support.Codecs(file));

            // ffmpeg fails on a file that is no video: the file stays.
            string text = Path.Combine(Support.NewDir(), "notes.mp4");
            File.WriteAllText(text, "not a video");
            Cffmpeg.FormatMp4(text);
            Assert.Equal("not a video", File.ReadAllText(text));
        }

        [Fact]
        public void FlvToMp4_MakesTheMp4AndRemovesTheFlv()
        {
            string dir = Support.NewDir();
            string flv = H264Aac(Path.Combine(dir, "video.flv"));

            var job = new FlvToMp4(flv);
            job.Start();
            Support.WaitFor(() => job.isExit);

            Assert.False(File.Exists(flv));
            Assert.Equal(new[] { "h264", "aac" }, Support.Codecs(Path.Combine(dir, "video.mp4")));

            string text = Path.Combine(dir, "notes.flv");
            File.WriteAllText(text, "not a video");
            var failed = new FlvToMp4(text);
            failed.Start();
            Support.WaitFor(() => failed.isExit);
            Assert.Equal("not a video", File.ReadAllText(text));
        }

        [Fact]
        public void FormatMp4_RemuxesInPlaceAndKeepsTheFileWhenFfmpegFails()
        {
            // An flv under an .mp4 name becomes a real mp4.
            string file = Support.MakeMedia(Path.Combine(Support.NewDir(), "video.mp4"), Picture + " " + Tone + " -c:v libx264 -c:a aac -f flv");

            var job = RunFormatMp4(file);

            Assert.False(job.isError, job.errStr);
            Assert.False(File.Exists(file + "_tmp"));
            Assert.StartsWith("mov,mp4", Support.Run("ffprobe", "-v error -show_entries format=format_name -of default=nw=1:nk=1 \"" + file + "\""));
            Assert.InRange(Support.Duration(file), 2.5, 3.5);

            // mp4 cannot hold pcm audio: ffmpeg stops after making an empty output.
            string pcm = Support.MakeMedia(Path.Combine(Support.NewDir(), "pcm.mp4"), Picture + " " + Tone + " -c:v libx264 -c:a pcm_s16le -f matroska");
            long length = new FileInfo(pcm).Length;
            RunFormatMp4(pcm);
            Assert.Equal(length, new FileInfo(pcm).Length);
            Assert.False(File.Exists(pcm + "_tmp"));

            // Without ffmpeg the job fails and the file gets its name back.
            string ffmpeg = PublicConfig.FFMPEGFilePath;
            File.Move(ffmpeg, ffmpeg + ".away");
            try
            {
                Assert.True(RunFormatMp4(pcm).isError);
            }
            finally
            {
                File.Move(ffmpeg + ".away", ffmpeg);
            }
            Assert.Equal(length, new FileInfo(pcm).Length);
        }

        private static FormatMp4 RunFormatMp4(string file)
        {
            var job = new FormatMp4(file);
            job.Start();
            Support.WaitFor(() => job.isComplete);
            return job;
        }

        [Fact]
        public void GenMp3File_ExtractsTheAudio()
        {
            string dir = Support.NewDir();
            string flv = H264Aac(Path.Combine(dir, "video.flv"));
            string mp3 = Path.Combine(dir, "audio.mp3");

            var job = new GenMp3File(flv, mp3);
            job.Start();
            Support.WaitFor(() => job.isComplete);

            Assert.False(job.isError, job.errStr);
            Assert.Equal(new[] { "mp3" }, Support.Codecs(mp3));
            Assert.InRange(Support.Duration(mp3), 2.5, 3.5);

            // A video without sound gives no audio: that is an error.
            string silent = Support.MakeMedia(Path.Combine(dir, "silent.mp4"), Picture + " -c:v libx264");
            var none = new GenMp3File(silent, Path.Combine(dir, "none.mp3"));
            none.Start();
            Support.WaitFor(() => none.isComplete);
            Assert.True(none.isError);
        }

        /// <summary>
        /// The readers take one log line each 10 ms, so the input is a named pipe that a thread fills
        /// slowly with a 600 s flv; each case reads progressStr until its job ends.
        /// </summary>
        [Fact]
        public void FlvToMp4AndGenMp3File_ReportTheProgressInSeconds()
        {
            string dir = Support.NewDir();
            string flv = Support.MakeMedia(Path.Combine(dir, "long.flv"),
                "-f lavfi -i testsrc=d=600:s=160x120:r=1 -f lavfi -i sine=d=600 -c:v libx264 -c:a libmp3lame -b:a 64k");

            var toMp4 = new FlvToMp4(Feed(flv, Path.Combine(dir, "toMp4.flv")));
            toMp4.Start();
            AssertProgress(() => toMp4.progressStr, () => toMp4.isExit);

            var toMp3 = new GenMp3File(Feed(flv, Path.Combine(dir, "toMp3.flv")), Path.Combine(dir, "audio.mp3"));
            toMp3.Start();
            AssertProgress(() => toMp3.progressStr, () => toMp3.isComplete);
        }

        private static string Feed(string file, string pipe)
        {
            Support.Run("mkfifo", "\"" + pipe + "\"");
            new Thread(() =>
            {
                try
                {
                    byte[] data = File.ReadAllBytes(file);
                    using (var stream = new FileStream(pipe, FileMode.Open, FileAccess.Write))
                        for (int at = 0; at < data.Length; at += 65536)
                        {
                            stream.Write(data, at, Math.Min(65536, data.Length - at));
                            stream.Flush();
                            Thread.Sleep(40);
                        }
                }
                catch (IOException) { }
            }) { IsBackground = true }.Start();
            return pipe;
        }

        private static void AssertProgress(Func<string> progressStr, Func<bool> done)
        {
            var seen = new List<string>();
            Support.WaitFor(() =>
            {
                seen.Add(progressStr());
                Thread.Sleep(20);
                return done();
            });
            // Both forms end in: current seconds, total seconds, percent.
            var figures = seen.Where(text => !string.IsNullOrEmpty(text))
                .Select(text => Regex.Matches(text, @"[\d.]+").Cast<Match>()
                    .Select(number => double.Parse(number.Value, CultureInfo.InvariantCulture)).ToArray())
                .ToList();

            Assert.NotEmpty(figures);
            Assert.All(figures, figure => Assert.InRange(figure[figure.Length - 2], 600, 605));
            Assert.Contains(figures, figure => figure.Last() > 0 && figure.Last() < 100);
        }

        [Fact]
        public void MergeVideo_JoinsPartsAndMuxesVideoWithAudio()
        {
            string dir = Support.NewDir();
            var parts = new List<string> { H264Aac(Path.Combine(dir, "part1.mp4")), H264Aac(Path.Combine(dir, "part2.mp4")) };
            string joined = Path.Combine(dir, "joined.mp4");

            var join = new MergeVideo(parts, joined);
            join.Start();
            Support.WaitFor(() => join.isExit);

            Assert.False(join.isError, join.errStr);
            Assert.InRange(Support.Duration(joined), 5.5, 6.5);
            Assert.All(parts, part => Assert.False(File.Exists(part)));

            var streams = new List<string>
            {
                Support.MakeMedia(Path.Combine(dir, "video.mp4"), Picture + " -c:v libx264"),
                Support.MakeMedia(Path.Combine(dir, "audio.m4a"), Tone + " -c:a aac")
            };
            string muxed = Path.Combine(dir, "muxed.mp4");

            var mux = new MergeVideo(streams, muxed, true);
            mux.Start();
            Support.WaitFor(() => mux.isExit);

            Assert.Equal(new[] { "h264", "aac" }, Support.Codecs(muxed));

            // A part that is no video: the join fails instead of waiting for a file that never comes.
            string text = Path.Combine(dir, "notes.mp4");
            File.WriteAllText(text, "not a video");
            var failed = new MergeVideo(new List<string> { text }, Path.Combine(dir, "failed.mp4"));
            failed.Start();
            Support.WaitFor(() => failed.isComplete);
            Support.WaitFor(() => failed.isError, 5);
        }
    }
}
