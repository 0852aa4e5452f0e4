using System.IO;

// The sample media the media tests play: a blank placeholder MP4 that carries only its 'mvhd' box, and a small OBJ.
static class SampleMedia {
    public static string Video(string folder, uint durationMs) {
        var path = Path.Combine(folder, "sample.mp4");
        var box = new byte[108];                       // size, "mvhd", version 0, then the times (timescale 1000 a second)
        Put(box, 0, 108);
        System.Text.Encoding.ASCII.GetBytes("mvhd").CopyTo(box, 4);
        Put(box, 20, 1000);
        Put(box, 24, durationMs);
        File.WriteAllBytes(path, box);
        return path;
    }

    public static string Model(string folder) {
        var path = Path.Combine(folder, "square.obj");
        File.WriteAllText(path, "# a unit square\nv 0 0 0\nv 1 0 0\nv 1 1 0\nv 0 1 0\nf 1 2 3 4\n");
        return path;
    }

    static void Put(byte[] data, int at, uint value) {
        for (int i = 0; i < 4; i++) data[at + i] = (byte)(value >> (24 - 8 * i));
    }
}
