/*
 * Builds a view matrix that maps world coordinates to the screen, centered on a world position at
 * a chosen zoom, and updates it each frame. UpdateCamera is the per-frame entry point. It copies
 * the viewport bounds and rebuilds Transform and VisibleArea from the current Position and Zoom.
 * It then reads the arrow keys and the mouse wheel, steps and clamps the zoom through AdjustZoom,
 * and moves Position onto the player through MoveCamera. VisibleArea is the world rectangle the
 * screen covers under that matrix.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace RolePlaying
{
    public class Camera
{      
    public float Zoom { get; set; }
    public Vector2 Position{ get; set; }
    public Rectangle Bounds { get; protected set; }
    public Rectangle VisibleArea { get; protected set; }
    public Matrix Transform { get; protected set; }

    /// <summary>
    /// Wheel readings from this call and the previous call to UpdateCamera; their difference
    /// decides whether the zoom takes a step. Both start at 0, so a non-zero wheel value on the
    /// first call counts as one step.
    /// </summary>
    float currentMouseWheelValue, previousMouseWheelValue;

    /// <summary>
    /// Copies of Zoom from this update and the previous one, compared only to log when the zoom
    /// changed.
    /// </summary>
    float zoom;
    float previousZoom;
    public Camera(Viewport viewport)
    {
        Bounds = viewport.Bounds;
        Zoom = 2f;
        Position = Vector2.Zero;
    }

        private void UpdateVisibleArea()
        {
            // The inverted view matrix maps screen corners back to world points. The min and max
            // of those corners form VisibleArea, which stays axis-aligned because the matrix only
            // translates and scales.
            var inverseViewMatrix = Matrix.Invert(Transform);

            var tl = Vector2.Transform(Vector2.Zero, inverseViewMatrix);
            var tr = Vector2.Transform(new Vector2(Bounds.X, 0), inverseViewMatrix);
            var bl = Vector2.Transform(new Vector2(0, Bounds.Y), inverseViewMatrix);
            var br = Vector2.Transform(new Vector2(Bounds.Width, Bounds.Height), inverseViewMatrix);

            var min = new Vector2(
                MathHelper.Min(tl.X, MathHelper.Min(tr.X, MathHelper.Min(bl.X, br.X))),
                MathHelper.Min(tl.Y, MathHelper.Min(tr.Y, MathHelper.Min(bl.Y, br.Y))));
            var max = new Vector2(
                MathHelper.Max(tl.X, MathHelper.Max(tr.X, MathHelper.Max(bl.X, br.X))),
                MathHelper.Max(tl.Y, MathHelper.Max(tr.Y, MathHelper.Max(bl.Y, br.Y))));
            VisibleArea = new Rectangle((int)min.X, (int)min.Y, (int)(max.X - min.X), (int)(max.Y - min.Y));
        }

        private void UpdateMatrix()
    {
        // Applied to a point left to right: shift so Position becomes the origin, scale by Zoom,
        // then move to the screen centre. With Position (100, 50), Zoom 2 and an 800x600 viewport,
        // world (100, 50) lands at (400, 300) and world (110, 50) lands at (420, 300).
        Transform = 
                    Matrix.CreateTranslation(new Vector3(-Position.X, -Position.Y, 0)) *
                    Matrix.CreateScale(Zoom) *
                    Matrix.CreateTranslation(new Vector3(Bounds.Width*.5f, Bounds.Height*0.5f, 0));
        UpdateVisibleArea();
    }

   public void MoveCamera(Vector2 movePosition, Player _target )
   {        
        Position = _target.Position;
   }

   /// <summary>
   /// Keeps Zoom between 1.5 and 2, and a step that overshoots is cut to the limit. For example,
   /// 1.98 + 0.05 becomes 2, and 1.52 - 0.05 becomes 1.5.
   /// </summary>
   public void AdjustZoom(float zoomAmount)
   {      
        Zoom += zoomAmount;
        if (Zoom < 1.5f) 
        {            
            Zoom = 1.5f;
        }

        if (Zoom > 2.0f) 
        {            
            Zoom = 2f;
        }
   }
   public void UpdateCamera(Viewport bounds, Player _player)
   {
        Bounds = bounds.Bounds;
        // The matrix is built from the Position and Zoom held before this call's zoom step and
        // move, so those changes reach Transform on the next call.
        UpdateMatrix();
        Vector2 movePosition = Vector2.Zero;
                

        // A zoom of exactly 0.8 matches none of the bands and falls through to 10. For the zooms
        // AdjustZoom allows (1.5 to 2), the first band applies and gives 15.
        int distanceOfMovingCamera;
        //Moving camera speed depends on zoom lvl
        if (Zoom > 0.8f)
        {
            distanceOfMovingCamera = 15;
        }
        else if (Zoom < 0.8f && Zoom >= 0.6f)
        {
            distanceOfMovingCamera = 20;
        }
        else if (Zoom < 0.6f && Zoom > 0.35f)
        {
            distanceOfMovingCamera = 25;
        }
        else if (Zoom <= 0.35f)
        {
            distanceOfMovingCamera = 30;
        }
        else
        {
            distanceOfMovingCamera = 10;
        }
        
        if (Keyboard.GetState().IsKeyDown(Keys.Up))
            movePosition.Y = -distanceOfMovingCamera;

        if (Keyboard.GetState().IsKeyDown(Keys.Down))
            movePosition.Y = distanceOfMovingCamera;

        if (Keyboard.GetState().IsKeyDown(Keys.Left))
            movePosition.X = -distanceOfMovingCamera;

        if (Keyboard.GetState().IsKeyDown(Keys.Right))
            movePosition.X = distanceOfMovingCamera;


        previousMouseWheelValue = currentMouseWheelValue;
        currentMouseWheelValue = Mouse.GetState().ScrollWheelValue;

        // The zoom moves one 0.05 step per call, however far the wheel turned.
        if (currentMouseWheelValue > previousMouseWheelValue) //zoom in
        {
           
            AdjustZoom(0.05f);
            Console.WriteLine(distanceOfMovingCamera);
        }

        if (currentMouseWheelValue < previousMouseWheelValue) //zoom out
        {
            
            AdjustZoom(-0.05f);
            Console.WriteLine(distanceOfMovingCamera);
        }

        previousZoom = zoom;
        zoom = Zoom;

        if (previousZoom != zoom)
            Console.WriteLine(zoom);
        MoveCamera(movePosition, _player);
    }
   }
}
