/*
 * VirtualDisplay: a plain stand-in for the customer display, which does not exist here. It is not the
 * maker's firmware: it answers the program's own commands, each answer derived from the code that
 * reads it (Form1*.cs, ConfigHelper.CKBaud_Firmware, CMD), and keeps what the program writes so that
 * a read after a download shows the download. It opens a pseudo-terminal, links its slave as COM7
 * (or --port) in the working directory and registers that port in the registry the way a serial
 * driver does. See shared/device-standin.md and the README.
 *
 * mono VirtualDisplay.exe [--port COM7] [--firmware 0..5] [--model NAME]
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Microsoft.Win32;

namespace VirtualDisplay
{
    public class Display
    {
        #region libc

        [StructLayout(LayoutKind.Sequential)]
        struct PollFd { public int fd; public short events; public short revents; }

        [DllImport("libc", SetLastError = true)] static extern int posix_openpt(int flags);
        [DllImport("libc")] static extern int grantpt(int fd);
        [DllImport("libc")] static extern int unlockpt(int fd);
        [DllImport("libc")] static extern IntPtr ptsname(int fd);
        [DllImport("libc")] static extern int poll([In, Out] PollFd[] fds, uint n, int timeout);
        [DllImport("libc", SetLastError = true)] static extern IntPtr read(int fd, byte[] buf, IntPtr count);
        [DllImport("libc")] static extern IntPtr write(int fd, byte[] buf, IntPtr count);
        [DllImport("libc")] static extern int tcflush(int fd, int queue);
        [DllImport("libc")] static extern int tcgetattr(int fd, byte[] termios);
        [DllImport("libc")] static extern int tcsetattr(int fd, int action, byte[] termios);
        [DllImport("libc")] static extern void cfmakeraw(byte[] termios);
        [DllImport("libc")] static extern int close(int fd);
        [DllImport("libc")] static extern int open(string path, int flags);
        [DllImport("libc")] static extern int symlink(string target, string path);

        const int O_RDWR = 2, O_NOCTTY = 0x100, O_NONBLOCK = 0x800, POLLIN = 1, POLLHUP = 0x10, TCIFLUSH = 0;

        #endregion

        static readonly byte[] Magic = Encoding.ASCII.GetBytes("LABAULABAU");
        static readonly byte[] IdMagic = Encoding.ASCII.GetBytes("LABAU labau");

        public readonly string Port, Model;
        public readonly int Firmware;

        // What the program wrote, and what later reads give back.
        public readonly Dictionary<int, string> Identity = new Dictionary<int, string>();
        public readonly Dictionary<int, int> Settings = new Dictionary<int, int>();
        public int Standby;
        public readonly byte[][] Messages = new byte[3][];
        public readonly bool[] Scroll = new bool[3];
        public byte AdvState, AdvSupport = 0x0F;
        public byte[] Block;
        public readonly byte[] Image = new byte[0x80000];
        public int Units;
        public readonly Dictionary<int, int> TableBlocks = new Dictionary<int, int>();
        public int FontBlocks, BootWords;
        public readonly List<byte> Input = new List<byte>();
        public readonly List<string> Log = new List<string>();

        enum Mode { Normal, LcmLoader, Ld960Loader, Ld220Loader }
        Mode mode = Mode.Normal;
        int master = -1, closes;
        string slave;
        bool portOpen, stop;
        readonly List<byte> pending = new List<byte>();
        Thread thread;

        // Lists of family 0 (1D 49 A8 n): the value byte of each entry and its text.
        static readonly string[][] ListText = {
            null,
            new[] { "9600,N,8,1", "19200,N,8,1", "115200,N,8,1" },
            new[] { "2x20" },
            new[] { "USA", "France", "Germany", "U.K.", "Japan" },
            new[] { "CP437", "Katakana", "CP850", "CP860", "CP863", "CP865", "CP1252", "CP866", "CP852", "CP858" },
            new[] { "LD220", "EPSON", "UTC/S", "CD5220", "LOGIC" } };
        static readonly int[] CodePageValues = { 0, 1, 2, 3, 4, 5, 16, 17, 18, 19 };

        // Code-page list of families 2, 4 and 5 (1D 49 70): id, text, name.
        static readonly object[][] CodePages = {
            new object[] { 0x00, "USA", "CP437" }, new object[] { 0x00, "Japan", "Katakana" },
            new object[] { 0x00, "Multilingual", "CP850" }, new object[] { 0x00, "Euro", "CP858" },
            new object[] { 0xF1, "Chinese(TC)", "CP950" }, new object[] { 0xF2, "Chinese(SC)", "CP936" },
            new object[] { 0xF3, "Korean", "CP949" }, new object[] { 0xF4, "Japanese", "CP932" } };

        public Display(string port = "COM7", int firmware = 0, string model = null)
        {
            Port = port;
            Firmware = firmware;
            Model = model ?? (firmware == 4 ? "LCM960" : firmware == 5 ? "LD960" : "LD220");
            string[] dot = { "2x20", "2x20", "13700", "n/a", "n/a", "LD960" };
            string[] fw = { "1.05", "1.00", "1.00", "7.7.00", "1.31.000", "1.00" };
            Identity[0x01] = "067B";
            Identity[0x02] = "2303";
            Identity[0x03] = "Customer display";
            Identity[0x12] = Model;
            Identity[0x05] = dot[firmware];
            Identity[0x04] = fw[firmware];
            Identity[0x42] = "Stand-in";
            Identity[0x44] = "0000-0000-0000-0000";
            for (int n = 1; n <= 5; n++) Settings[n] = 0;

            bool wide = Model == "LCM960" || Model == "LD960" || Model == "TD650";
            // 4-digit cells hold UTF-16; family 0 keeps it in the order Text2Unicode sends.
            Encoding enc = !wide ? Encoding.ASCII : (firmware == 0 && Model != "TD650") ? Encoding.Unicode : Encoding.BigEndianUnicode;
            Messages[1] = enc.GetBytes("*** VFD DISPLAY  ***");
            Messages[2] = enc.GetBytes("HAVE A NICE DAY".PadRight(wide && firmware != 0 ? 20 : 40));
            if (firmware >= 1 && firmware <= 3)
                Block = new byte[] { 0xAA, 0, 0, 3, 0, 0, 0 }.Concat(Messages[1]).Concat(Messages[2]).Concat(new byte[60]).ToArray();
            else if (firmware == 4)
                Block = new byte[] { 0x33, 0x30, 0x30, 0, 0, 0x30, 0x30 }.Concat(Enumerable.Repeat((byte)0x30, 16))
                    .Concat(Messages[1]).Concat(Messages[2]).Concat(new byte[1]).ToArray();
            else if (firmware == 5)
                Block = new byte[36].Concat(Messages[1]).Concat(Messages[2]).Concat(new byte[40]).ToArray();
        }

        public static void Main(string[] args)
        {
            string port = "COM7", model = null;
            int firmware = 0;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port") port = args[i + 1];
                else if (args[i] == "--firmware") firmware = int.Parse(args[i + 1]);
                else if (args[i] == "--model") model = args[i + 1];
            }
            var display = new Display(port, firmware, model);
            display.Start();
            Console.WriteLine("display stand-in: family {0}, model {1}, port {2}", firmware, display.Model, port);
            Thread.Sleep(Timeout.Infinite);
        }

        #region Port

        public void Start()
        {
            master = posix_openpt(O_RDWR | O_NOCTTY);
            if (master < 0 || grantpt(master) != 0 || unlockpt(master) != 0) throw new IOException("no pseudo-terminal");
            var termios = new byte[256];
            tcgetattr(master, termios);
            cfmakeraw(termios);
            tcsetattr(master, 0, termios);
            slave = Marshal.PtrToStringAnsi(ptsname(master));
            File.Delete(Port);
            symlink(slave, Port);

            // As a serial driver registers its port: SERIALCOMM, and the USB instance with its
            // friendly name and port name.
            using (var k = Registry.LocalMachine.CreateSubKey(@"HARDWARE\DEVICEMAP\SERIALCOMM"))
                k.SetValue("VirtualDisplay" + Port, Port);
            using (var k = Registry.LocalMachine.CreateSubKey(@"SYSTEM\CurrentControlSet\Enum\USB\VID_067B&PID_2303\VD" + Port))
            {
                k.SetValue("FriendlyName", "Virtual display (" + Port + ")");
                using (var p = k.CreateSubKey("Device Parameters")) p.SetValue("PortName", Port);
            }
            thread = new Thread(Run) { IsBackground = true };
            thread.Start();
        }

        public void Stop()
        {
            stop = true;
            thread.Join(2000);
            close(master);
            File.Delete(Port);
        }

        void Run()
        {
            try
            {
                while (!stop) Command(Next(-1));
            }
            catch (OperationCanceledException) { }
        }

        void Pump(int ms)
        {
            var fds = new[] { new PollFd { fd = master, events = POLLIN } };
            int r = poll(fds, 1, ms);
            if (r > 0 && (fds[0].revents & POLLIN) != 0)
            {
                var buf = new byte[4096];
                int n = (int)read(master, buf, (IntPtr)buf.Length);
                if (n > 0)
                {
                    portOpen = true;
                    lock (Input) Input.AddRange(buf.Take(n));
                    pending.AddRange(buf.Take(n));
                    return;
                }
            }
            if (r > 0 && (fds[0].revents & POLLHUP) != 0)
            {
                // The program closed the port: what it left unread is dropped, as a driver does.
                if (portOpen)
                {
                    portOpen = false;
                    closes++;
                    int fd = open(slave, O_RDWR | O_NOCTTY | O_NONBLOCK);
                    tcflush(fd, TCIFLUSH);
                    close(fd);
                }
                Thread.Sleep(ms);
            }
            else if (r == 0) portOpen = true;
        }

        int Next(int timeout)
        {
            DateTime until = DateTime.Now.AddMilliseconds(timeout);
            while (pending.Count == 0)
            {
                if (stop) throw new OperationCanceledException();
                if (timeout >= 0 && DateTime.Now > until)
                {
                    // One last look, in case this thread was held up past the deadline.
                    Pump(0);
                    if (pending.Count == 0) return -1;
                    break;
                }
                Pump(2);
            }
            byte b = pending[0];
            pending.RemoveAt(0);
            return b;
        }

        // A whole unit, or null: bytes that stop short of it for gap ms go back to be read as a
        // command.
        byte[] Take(int n, int gap = 100, int first = -1)
        {
            var got = new List<byte>();
            while (got.Count < n)
            {
                int b = Next(got.Count == 0 ? first : gap);
                if (b < 0)
                {
                    pending.InsertRange(0, got);
                    return null;
                }
                got.Add((byte)b);
            }
            return got.ToArray();
        }

        bool Expect(params byte[] seq)
        {
            byte[] got = Take(seq.Length, 500, 500);
            if (got != null && got.SequenceEqual(seq)) return true;
            if (got != null) Note("unexpected " + Hex(got));
            return false;
        }

        void Send(params byte[] data)
        {
            write(master, data, (IntPtr)data.Length);
        }

        // Waits for the program to close and reopen the port before an answer it reads after the
        // reopen.
        void AfterReopen(int closesBefore)
        {
            DateTime until = DateTime.Now.AddMilliseconds(1000);
            while (closes == closesBefore && DateTime.Now < until) Pump(1);
            while (!portOpen) Pump(2);
        }

        void Note(string text)
        {
            lock (Log) Log.Add(text);
            Console.WriteLine(text);
        }

        static string Hex(IEnumerable<byte> b)
        {
            return BitConverter.ToString(b.ToArray()).Replace("-", " ");
        }

        #endregion

        #region Commands

        void Command(int b)
        {
            if (mode == Mode.LcmLoader || mode == Mode.Ld960Loader) { if (Loader(b)) return; }
            else if (mode == Mode.Ld220Loader) { if (Ld220Loader(b)) return; }
            switch (b)
            {
                case 0x00:
                    break;
                case 0x1D:
                    Gs();
                    break;
                case 0x1B:
                    Esc();
                    break;
                case 0x1C:
                    Fs();
                    break;
                default:
                    // Text and display commands: logged, not answered.
                    var text = new List<byte> { (byte)b };
                    int c;
                    while ((c = Next(20)) >= 0 && c != 0x1D && c != 0x1B && c != 0x1C) text.Add((byte)c);
                    if (c >= 0) pending.Insert(0, (byte)c);
                    Note("text " + Hex(text) + " \"" + new string(text.Select(x => x >= 0x20 && x < 0x7F ? (char)x : '.').ToArray()) + "\"");
                    break;
            }
        }

        void Gs()
        {
            int c = Next(500);
            if (c == 'H')
            {
                if (!Expect(IdMagic)) return;
                int sel = Next(500);
                var text = new List<byte>();
                for (int x; (x = Next(1000)) > 0;) text.Add((byte)x);
                int[] query = { 0x01, 0x02, 0x12, 0x03, -1, 0x44 };
                if (sel >= 0 && sel < query.Length && query[sel] > 0) Identity[query[sel]] = Encoding.ASCII.GetString(text.ToArray());
                Note("identity " + sel + " = " + Encoding.ASCII.GetString(text.ToArray()));
                Send(0xAA);
                return;
            }
            if (c != 'I') { Note("GS " + c.ToString("X2")); return; }
            int s = Next(500);
            switch (s)
            {
                case 0x01:
                case 0x02:
                case 0x03:
                case 0x04:
                case 0x05:
                case 0x12:
                case 0x42:
                case 0x44:
                    string answer = Identity[s];
                    if (s == 0x01) answer = "VID:" + answer;
                    if (s == 0x02) answer = "PID:" + answer;
                    if (s == 0x12 && Firmware > 0) answer = "_" + answer;
                    var reply = Encoding.ASCII.GetBytes(answer).ToList();
                    if (s == 0x03 && Firmware == 0) reply.Add(0xAA);
                    Send(reply.ToArray());
                    Note("query " + s.ToString("X2") + " -> " + answer);
                    break;
                case 0xA8:
                    GetSetting(Next(500));
                    break;
                case 0xA9:
                    SetSetting(Next(500));
                    break;
                case 0x70:
                    var list = new List<byte>();
                    for (int i = 0; i < CodePages.Length; i++)
                    {
                        list.Add((byte)(int)CodePages[i][0]);
                        list.AddRange(Encoding.ASCII.GetBytes((string)CodePages[i][1]));
                        list.Add(0x0D);
                        list.AddRange(Encoding.ASCII.GetBytes((string)CodePages[i][2]));
                        list.Add((byte)(i == CodePages.Length - 1 ? 0x0B : 0x0A));
                    }
                    Send(list.ToArray());
                    Note("code-page list");
                    break;
                case 0x15:
                    Lcm(Next(500));
                    break;
                case 0x80:
                    if (!Expect(Magic)) return;
                    mode = Mode.LcmLoader;
                    Send(0xAA);
                    Note("LCM loader on");
                    break;
                default:
                    Note("GS I " + s.ToString("X2"));
                    break;
            }
        }

        void GetSetting(int n)
        {
            if (n >= 1 && n <= 5)
            {
                var list = new List<byte> { (byte)Settings[n] };
                for (int i = 0; i < ListText[n].Length; i++)
                {
                    if (i > 0) list.AddRange(new byte[] { 0x0D, 0x0A });
                    list.Add((byte)(n == 4 ? CodePageValues[i] : i));
                    list.AddRange(Encoding.ASCII.GetBytes(ListText[n][i]));
                }
                list.Add(0x0B);
                Send(list.ToArray());
                Note("list " + n + ", current " + Settings[n]);
            }
            else if (n == 8)
            {
                Send(0x08, (byte)(Standby % 256), (byte)(Standby / 256), 0xAA);
                Note("stand-by " + Standby + " s");
            }
            else if (n == 7)
            {
                int k = Next(500);
                if (k < 1 || k > 2) return;
                Send(new byte[] { 0xAA, (byte)(Scroll[k] ? 1 : 0) }.Concat(Messages[k]).Concat(new byte[] { 0xAA }).ToArray());
                Note("message " + k);
            }
            else if (n == 0xF1)
            {
                Send(AdvState, AdvSupport, 0);
                Note("advanced " + AdvState.ToString("X2"));
            }
        }

        void SetSetting(int n)
        {
            if (n >= 1 && n <= 5)
            {
                Settings[n] = Next(500);
                Note("set list " + n + " = " + Settings[n]);
                Send(0xAA);
            }
            else if (n == 8)
            {
                byte[] v = Take(3, 500, 500);
                if (v == null) return;
                Standby = v[0] == 0 ? 0 : v[1] + v[2] * 256;
                Note("set stand-by " + Standby + " s");
                Send(0xAA);
            }
            else if (n == 7)
            {
                int k = Next(500), scroll = Next(500);
                var text = new List<byte>();
                while (true)
                {
                    byte[] pair = Take(2, 1000, 1000);
                    if (pair == null || (pair[0] == 0 && pair[1] == 0)) break;
                    text.AddRange(pair);
                }
                if (k < 1 || k > 2) return;
                Messages[k] = text.ToArray();
                Scroll[k] = scroll > 0;
                Note("set message " + k + ": " + Hex(text));
                Send(0xAA, 0xAA);
            }
            else if (n == 0xF1)
            {
                AdvState = (byte)Next(500);
                Note("set advanced " + AdvState.ToString("X2"));
                Send(0xAA);
            }
        }

        void Lcm(int s)
        {
            if (s == 0x02)
            {
                Send(new byte[11].Concat(Block ?? new byte[0]).Concat(new byte[116]).Take(116).ToArray());
                Note("LCM settings");
            }
            else if (s == 0x03)
            {
                // The bytes up to 1D 49 15 1F are the new settings, unless a font follows.
                byte[] head = Take(2, 3000, 3000);
                if (head == null) return;
                if (head[0] == 0x1C && head[1] == 0xCC) { Font(); return; }
                var data = new List<byte>(head);
                byte[] end = { 0x1D, 0x49, 0x15, 0x1F };
                for (int x; !(data.Count >= 4 && data.Skip(data.Count - 4).SequenceEqual(end)) && (x = Next(1000)) >= 0;) data.Add((byte)x);
                if (data.Count >= 4 && data.Skip(data.Count - 4).SequenceEqual(end)) data.RemoveRange(data.Count - 4, 4);
                Block = data.ToArray();
                Note("set LCM settings " + Block.Length + " bytes");
            }
        }

        void Esc()
        {
            int c = Next(500);
            switch (c)
            {
                case 0x40:
                    Note("ESC @");
                    break;
                case 0xEE:
                    Send(Block);
                    Note("settings block");
                    break;
                case 0xEF:
                    if (Next(500) == 0x02)
                    {
                        if (!Expect(0x00, 0x01, 0x05, 0x00, 0x07, 0x02, 0x03)) return;
                        Send(0x4B);
                        byte[] block = Take(127, 500, 3000);
                        if (block != null) Block = block;
                        Note("set settings block");
                    }
                    else if (Expect(Magic.Skip(1).ToArray()))
                        BootLoaderStage();
                    break;
                case 0xEC:
                    Send(new byte[] { 0 }.Concat(Block).ToArray());
                    Note("LD settings");
                    break;
                case 0xED:
                    if (!Expect(0x02, 0x00, 0x01, 0x06, 0x00, 0x01, 0x00, 0x07)) return;
                    Send(0xAA);
                    if (!Expect(0xAA)) return;
                    Send(0xAA);
                    if (!Expect(0xAA, 0xBB, 0xCC, 0xDD)) return;
                    Send(0xAA);
                    byte[] ld = Take(156, 500, 3000);
                    if (ld == null) return;
                    Block = ld;
                    Send(0xAA);
                    if (Expect(0x11, 0x22, 0x33, 0x55)) Send(0xAA);
                    Note("set LD settings");
                    break;
                case 0xEA:
                    if (!Expect(Magic)) return;
                    mode = Mode.Ld960Loader;
                    Note("LD960 loader on");
                    break;
                case 0xCC:
                    if (!Expect(new byte[] { 0xDD }.Concat(Magic).Concat(new byte[] { 1, 1, 1, 1 }).ToArray())) return;
                    mode = Mode.Ld220Loader;
                    Send(0x02);
                    Note("LD220 loader on");
                    break;
                default:
                    Note("ESC " + c.ToString("X2"));
                    break;
            }
        }

        void Fs()
        {
            int c = Next(500);
            if (c == 0xBC) Table(0);
            else if (c == 0xBD) Table(Next(500));
            else if (c == 0xCC) Font();
            else if (c == 0x3E && Expect(0x03)) TwoStage();
            else Note("FS " + c.ToString("X2"));
        }

        void Table(int n)
        {
            Note("code-page table " + n.ToString("X2"));
            if (!Ready(Firmware == 0)) return;
            TableBlocks[n] = 0;
            while (Take(256) != null)
            {
                TableBlocks[n]++;
                Send(0xAA);
            }
        }

        // Ready for blocks: at once, or after the AA that the program sends once it has reopened
        // the port at 115200.
        bool Ready(bool handshake)
        {
            // No rate is checked here, so the switch to 115200 that the program makes before its
            // AA is not seen. The handshake waits only for the AA byte itself.
            if (!handshake) Send(0xAA);
            else if (Next(5000) == 0xAA) Send(0xAA, 0xAA);
            else return false;
            return true;
        }

        void Font()
        {
            Note("font");
            int fw;
            int.TryParse(new string(Identity[0x04].Where(char.IsDigit).ToArray()), out fw);
            if (!Ready(Firmware == 0 || fw > 130000 || fw == 657300)) return;
            FontBlocks = 0;
            while (Take(256) != null)
            {
                FontBlocks++;
                Send(0xAA);
            }
        }

        // LCM and LD960 loaders: 02 55 AA, 00 55 AA (erase), 01 55 AA address + 256 bytes, 05 55 AA.
        bool Loader(int b)
        {
            if (b > 0x05) return false;
            byte[] tail = Take(2, 100, 100);
            if (tail == null || tail[0] != 0x55 || tail[1] != 0xAA)
            {
                if (tail != null) pending.InsertRange(0, tail);
                return false;
            }
            if (b == 0x02) Send(0xAA);
            else if (b == 0x00)
            {
                Send(Enumerable.Repeat((byte)0xAA, mode == Mode.LcmLoader ? 5 : 1).ToArray());
                Note("erase");
            }
            else if (b == 0x01)
            {
                byte[] frame = Take(259, 100, 1000);
                if (frame == null) return true;
                Flash(frame[0] << 16 | frame[1] << 8 | frame[2], frame.Skip(3));
                Send(0xAA);
            }
            else if (b == 0x05)
            {
                mode = Mode.Normal;
                Send(0xAA);
                Note("loader off, " + Units + " blocks");
            }
            return true;
        }

        // LD220 loader: 55 AA, 00 55 AA (erase), 519-byte frames 01 p 00 p+1 FF + 512 bytes + 55 AA.
        bool Ld220Loader(int b)
        {
            if (b == 0xAA) return true;
            if (b == 0x55 && Expect(0xAA)) { Send(0x55); return true; }
            if (b == 0x00 && Expect(0x55, 0xAA)) { Send(0xAA); Note("erase"); return true; }
            if (b != 0x01) return false;
            byte[] frame = Take(518, 100, 1000);
            if (frame == null) return true;
            Flash(frame[0] * 256, frame.Skip(4).Take(512));
            Send(0xAA);
            if (frame[0] == 0)
            {
                mode = Mode.Normal;
                Note("LD220 loader off, " + Units + " frames");
            }
            return true;
        }

        void Flash(int address, IEnumerable<byte> data)
        {
            data.ToArray().CopyTo(Image, address);
            Units++;
        }

        // First stage of the two-stage LD960 update: 1C 3E 03, then words from the top of the image.
        void TwoStage()
        {
            int closesBefore = closes;
            Send(0xAA);
            AfterReopen(closesBefore);
            Send(0xBB);
            if (Take(15, 500, 2000) == null) return;
            Send(0x09, 0x06);
            if (!Expect(0x01, 0x0A, 0x07)) return;
            Send(0xAA);
            Note("two-stage update");
            for (int i = 0; i < 14591; i++)
            {
                byte[] w = Take(4, 500, 1000);
                if (w == null) return;
                Flash(0xFFFC - 4 * i, w.Reverse());
                Send(0xAA);
            }
            byte[] tail = Take(8, 500, 1000);
            if (tail != null) Flash(0x1BFC, tail.Reverse());
            Note("two-stage image done");
        }

        // Second stage (1B EF LABAULABAU): the boot loader's words, then 05 55 AA turns the LD960
        // loader on.
        void BootLoaderStage()
        {
            Note("boot loader stage");
            while (true)
            {
                int b = Next(10000);
                if (b == 0x00 && Expect(0x09, 0x06)) Send(0xAA, 0xAA);
                else if (b == 0x01 && Expect(0x0A, 0x07))
                {
                    Send(0xAA);
                    BootWords = 0;
                    while (Take(4) != null)
                    {
                        BootWords++;
                        Send(0xAA);
                    }
                }
                else if (b == 0x05 && Expect(0x55, 0xAA))
                {
                    mode = Mode.Ld960Loader;
                    Send(0xAA);
                    Note("boot loader " + BootWords + " words, LD960 loader on");
                    return;
                }
                else return;
            }
        }

        #endregion
    }
}
