/*
 * Creates car models from prefabs and sets up their level-of-detail children.
 * CarHelper.Instantiate loads a prefab by model number and places it under a parent. It then
 * attaches a CarRuntime that carries the model number. Car.Initialize passes an id and parameters
 * to a CarLod that is added to each direct child on first use. Liveries checks numbered livery
 * folders and returns the numbers of those that exist for a car.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExtUI;
using Helpers.ResourceDB;
using UnityEngine;
using Object = UnityEngine.Object;

namespace CarModel
{
    public class Car : MonoBehaviour
    {
        /// <summary>
        /// Stays null until Lods is first read, then holds the created components.
        /// </summary>
        private List<CarLod> lods;
        /// <summary>
        /// On the first read, adds a new CarLod to each direct child and keeps the list, so later
        /// reads reuse those components instead of adding more. Children added after that first
        /// read are not included.
        /// </summary>
        private IEnumerable<CarLod> Lods => lods ?? (lods = transform.Cast<Transform>().Select(child => child.AddComponent<CarLod>()).ToList());

        /// <summary>
        /// The first call is what creates the CarLod components on the children.
        /// </summary>
        public void Initialize(int carId, BaseCarParameters carParameters)
        {
            foreach (CarLod lod in Lods)
            {
                lod.Initialize(carId, carParameters);
            }
        }
    }

    public static class CarHelper
    {
        /// <summary>
        /// Создание клона
        /// </summary>
        public static CarRuntime Instantiate(int model, Transform parent, Vector3 coords = default, Quaternion rotate = default)
        {
            // For example, model 7 loads "{CarsPath}/Prefabs/Car7" from Resources.
            string resPath = $"{App.runtime.CarsPath}/Prefabs/Car{model}";
            GameObject obj = Object.Instantiate(Resources.Load<GameObject>(resPath), parent, true);
            obj.name = "CarModel";
            // Local position and rotation are set after parenting, so coords and rotate are
            // relative to the parent.
            obj.transform.localPosition = coords;
            obj.transform.localRotation = rotate;
            // A new CarRuntime is added to each clone, and carId holds the model number.
            CarRuntime carRuntime = obj.AddComponent<CarRuntime>();
            carRuntime.carId = model;

            return carRuntime;
        }

        /// <summary>
        /// комплекты ливерей
        /// </summary>
        /// <param name="carId"></param>
        /// <returns></returns>
        public static IEnumerable<int> Liveries(int carId)
        {
            List<int> liveriesList = new List<int>();

            // Checks livery sets 1 through 12.
            for (int i = 1; i < 13; i++)
            {
                string liveryName = $"L{i}Car{carId}";
                // For i = 3 and carId 5, this looks for a child folder "L3Car5" in
                // ".../Liveries/Livery-3". The number is listed only if that folder exists, so the
                // result can be empty.
                Folder folder = ResourceDB.GetFolder($"{App.runtime.CarsPath}/Liveries/Livery-{i}");
                var livery = folder.GetChild(liveryName, ResourceItem.Type.Folder);

                if (livery != null) liveriesList.Add(i);
            }

            return liveriesList;
        }
    }
}
