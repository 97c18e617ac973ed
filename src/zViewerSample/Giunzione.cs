/*
 * Models a chain of joints linked both ways through padre and figlio, and turns them about Z so
 * the chain's end point moves towards a target in the XY plane. startIK fixes the target's height
 * and calls IK_Ruota on its figlio. That call rotates its padre's position, then passes the work
 * down the figlio links until the error is small. Positions come from getTrasformazione, which
 * multiplies matrices from the last figlio back up to the joint asked.
 */
using System;
using zViewer;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Util;

namespace zViewerSample
{
    public class Giunzione
    {
        public Matrix matrice;    
        public Vector3 posizione;    
        public double rotazione;
        public Matrix KMatrix;//giunzione trasparente
        public Vector3 asserotazione;
        public Giunzione padre;
        public Giunzione figlio;
        //e' previsto che il perno sia parallelo al vettore asse di rotazione
        public perno perno1;
        public float angolo1;
        public perno perno2;
        public float angolo2;
        /// <summary>
        /// Limit in radians on the accumulated rotazione, in either direction; the three-argument
        /// attaccaPadre sets it.
        /// </summary>
        public float mobilita = 1;

        public float maxangolo = 0.5f;
        public Giunzione(Matrix vPosizioneIniziale)
        {
            matrice = vPosizioneIniziale;
            asserotazione = new Vector3(0, 0, 1);
            perno1 = new perno();
            perno2 = new perno();
        }
        public void attaccaFiglio(Giunzione vFiglio)
        {
            figlio = vFiglio;
            vFiglio.padre = this;
        }
        public void attaccaPadre(Giunzione vPadre)
        {
            padre = vPadre;
            vPadre.figlio = this;
        }
        public void attaccaPadre(Giunzione vPadre,float liberta)
        {
            padre = vPadre;
            mobilita = liberta;
            vPadre.figlio = this;
        }
        public Matrix getTrasformazione()
        {
            if (figlio != null)
            {
                // With DirectX row vectors the figlio's transform is applied first and this
                // matrice after it, so for A with figlio B the result is B.matrice times
                // A.matrice.
                return figlio.getTrasformazione()*matrice;
            }
            else
                return matrice;

        }
        public Vector3 getPosizione()
        {
            Matrix t = getTrasformazione();
            // The fourth row holds the translation, so this is the joint's origin after every
            // transform down the chain.
            return new Vector3(t.M41, t.M42, t.M43);
        }
        public Vector3 getEndPointPosition()
        {
            if (padre == null)
                return this.getPosizione();
            else
                return padre.getEndPointPosition();
        }
        public float IK_Ruota(Vector3 endPoint,Vector3 currentPoint)
        {
            if (endPoint.Equals(currentPoint))
                return 0;
            try
            {                
                Vector3 P1GP = getPosizione() - currentPoint;
                Vector3 P2P1 = getPosizione()-endPoint;
                double angle;
                float cross, dot;
                Matrix m;
                P1GP.Normalize();
                P2P1.Normalize();
                try
                {                    
                    cross = Vector3.Cross(P1GP, P2P1).Z;
                    dot = Vector3.Dot(P1GP, P2P1);
                    // Rounding can push the dot product of two unit vectors slightly past 1 or -1,
                    // where Acos returns NaN.
                    if (dot > 1) dot = 1;
                    if (dot < -1) dot = -1;

                    // The dot product of the two unit vectors is the cosine of the angle between
                    // them; Acos gives that angle in radians, as RotationZ takes it.
                    angle = Math.Acos(dot);
                    // Reduces cross to its sign so the angle turns the correct way; when cross is
                    // 0 the angle becomes 0, even for opposite vectors.
                    if (cross != 0) cross = cross / Math.Abs(cross);
                    angle = angle * cross;

                    // Keeps rotazione within plus or minus mobilita: with mobilita 1, rotazione
                    // 0.8 and angle 0.5, angle is cut to 0.2 and rotazione ends at 1.
                    if (rotazione + angle > mobilita)
                        angle = mobilita-rotazione;
                    if (rotazione + angle < -mobilita)
                        angle = -mobilita - rotazione;
                    rotazione = rotazione + angle;

                    m = Matrix.RotationZ((float)angle);

                    Vector3 posoriginale = new Vector3(padre.matrice.M41, padre.matrice.M42, padre.matrice.M43);                    
                    Vector3 posRuotata = Vector3.TransformCoordinate(posoriginale, m);

                    // The padre's matrix becomes the rotated translation alone.
                    padre.matrice= Matrix.Translation(posRuotata);
                }
                catch(System.Exception ex)//non trova distanze adeguate
                {
                    angle = 0;
                }
                Vector3 nuovoerrdistanceVector = getEndPointPosition() - endPoint;
                
                float len = nuovoerrdistanceVector.Length();
                // Ends the recursion once the end point is within 0.01 of the target.
                if(len<0.01f)            
                    return len;

                if (figlio != null)
                    return figlio.IK_Ruota(endPoint, getEndPointPosition());
                else
                    return len;
            }
            catch (System.Exception ex)//non trova distanze adeguate
            {
                // Returning 0 also ends the loop in startIK, since 0 is not above 0.2.
                return 0;
            }
        }
        public void startIK(Vector3 endPoint)
        {
            // Puts the target at the end point's height so only XY distance counts; figlio must be
            // set, or the next line throws.
            endPoint.Z = getEndPointPosition().Z;
            float val=figlio.IK_Ruota(endPoint, getEndPointPosition());
            int count=0;
            // Repeats the pass at most 20 more times while the returned error stays above 0.2.
            while (count < 20 && val > 0.2f)
            {
                count++;
                val = figlio.IK_Ruota(endPoint, getEndPointPosition());
            }
        }
    }
}
