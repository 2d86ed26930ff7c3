using System;
using ChromaPaint;
using UnityEngine;

// Paints a short stroke on a small texture, flips it and prints its rows, top row first.
var texture = new Texture2D(8, 5);
texture.Reset(8, 5, new Color(0, 0, 0, 1));

var cookie = new Texture2D(1, 1);
cookie.SetPixel(0, 0, Color.red);

var brush = new Brush(texture) { Cookie = cookie, Size = 2 };
brush.BeginPaintSession(Brush.ToolMode.Brush, new TextureCoordinate(1, 1));
brush.UpdatePaintSession(new TextureCoordinate(5, 3));
brush.EndPaintSession();
Print("Painted:", texture);

texture.FlipVertical();
Print("Flipped:", texture);

static void Print(string title, Texture2D texture)
{
    Console.WriteLine(title);
    for (var y = texture.height - 1; y >= 0; y--)
    {
        for (var x = 0; x < texture.width; x++)
            Console.Write(texture.GetPixel(x, y).r > 0.5f ? '#' : '.');
        Console.WriteLine();
    }
}
