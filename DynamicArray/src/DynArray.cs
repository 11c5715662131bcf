using System;

namespace DynamicArray
{
	public class DynArray
	{
		private object[] values;
		private double pourcentage;
		private int increment;
		private int capacity;
		/// <summary>
		/// Index of the last stored item, -1 while empty, so the item count is always curIndex + 1.
		/// </summary>
		private int curIndex;

		public int LENGTH
		{
			get 
			{
				return curIndex+1;
			}
		}
		/// <summary>
		/// Returns the backing array itself, including the empty slots past LENGTH.
		/// </summary>
		public object[] VALUES
		{
			get 
			{
				return values;
			}
		}

		public DynArray()
		{
			capacity = 10;
			pourcentage = 0.75;
			increment = 10;
			values = new object[capacity];
			curIndex = -1;
		}

		public DynArray(int nbItems)
		{
			capacity = nbItems;
			pourcentage = 0.75;
			increment = 10;
			values = new object[capacity];
			curIndex = -1;
		}
		public DynArray(int nbItems, double pourcentage)
		{
			capacity = nbItems;
			this.pourcentage = pourcentage;
			increment = 10;
			values = new object[capacity];
			curIndex = -1;
		}
		public DynArray(int nbItems, double pourcentage, int increment)
		{
			capacity = nbItems;
			this.pourcentage = pourcentage;
			this.increment = increment;

			values = new object[nbItems];
			curIndex = -1;
		}

		public DynArray(int nbItems, int increment)
		{
			capacity = nbItems;
			pourcentage = 0.75;
			this.increment = increment;

			values = new object[capacity];
			curIndex = -1;
		}
		/// <summary>
		/// Pour ajouter un objet
		/// Pour redimentionner lors d'un ajouter
		/// </summary>
		/// <param name="o"></param>
		public void Add(object o)
		{
			// Growth is checked before storing. With 10 slots and 0.75, the 9th Add sees 8/10 =
			// 0.8 and grows to 20 slots first.
			if(getPourcentage() >= pourcentage)//Pour savoir si on doit redimentionner
			{
				values = realloc(values);
				capacity = values.Length;//pour retenir le nouveau nb d'items

			}
			values[++curIndex] = o;//ajout

		}

		/// <summary>
		/// Pour retourner un objet à l'index voulu
		/// Pour gérer l'erreur que l'utilisateur aurait pu faire
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public object getObject(int index)
		{
			if (index == -1) //Pour gérer l'erreur que l'utilisateur aurait pu faire
			{
				return "pas beauuuuu";
			}
			return values[index];
			
		}
		/// <summary>
		/// Pourcentage de remplissage 
		/// 2/10 = 0.20 => 20% 
		/// </summary>
		/// <returns></returns>
		public double getPourcentage()
		{
			// An array with no slot is full.
			if (capacity == 0) return 1;
			return (((double)curIndex) + 1) / capacity;
		}
		/// <summary>
		/// Pour retourner un objet à l'index voulu et le supprimé
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public object GetAndRemove(int index)
		{
			// The item is read before removal, because removal shifts later items left into this
			// index.
			object o = getObject(index);//obtient l'objet à l'index 
			RemoveObjectAt(index);//Supprime l'objet à l'index
			
			return o;
			
		}
		/// <summary>
		/// Pour supprimer un objet à l'index voulu
		/// </summary>
		/// <param name="index"></param>
		public void RemoveObjectAt(int index)
		{
			// Builds a new array of the same size, so the slot freed at the end stays null.
			object[] temp = new object[capacity];//nouveau tableau avec une autre instance
			//Copie tout les bons objets dans le nouveau tableau

			System.Array.Copy(values, 0, temp, 0, index);
			// Shifts the curIndex - index items after the removed one down by one position.
			System.Array.Copy(values, index+1, temp, index, curIndex - index);

			values = temp;
			temp = null;
			curIndex--;//décale l'index
		}
		/// <summary>
		/// Pour insérer un objet à l'index voulu
		/// </summary>
		/// <param name="o"></param>
		/// <param name="index"></param>
		public void Insert(object o, int index)
		{
			// Grows first, so there is a spare slot for the item shifted past the current end.
			if(getPourcentage() >= pourcentage)//Pour savoir si on doit redimentionner
			{
				values = realloc(values);
				capacity = values.Length;

			}
			object[] temp = new object[values.Length];

			//Copie tout les bons objets dans le nouveau tableau

			System.Array.Copy(values, 0, temp, 0, index);
			temp[index] = o;
			// Moves the curIndex - index + 1 items from index onward up by one position.
			System.Array.Copy(values, index, temp, index+1, curIndex - index+1);

			values = temp;
			temp = null;
			curIndex++;
		}

		public void Replace(int index, object o )
		{
			values[index] = o;
		}

		/// <summary>
		/// Permet de redimentionner la dernière instance de l'array
		/// </summary>
		/// <param name="ob"></param>
		/// <returns></returns>
		private object[] realloc(object[] ob)
		{
			// Grows by the fixed increment rather than by a multiple. Existing items keep their
			// positions.
			object[] n = new object[increment + ob.Length];
			ob.CopyTo(n,0);
			return n;
		}
	}
}
