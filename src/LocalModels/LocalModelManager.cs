/*
 * Hands out one lazily created instance of each table model, with a getter per table. Each getter
 * builds its model on the first call and returns that same object on every later call. Callers
 * that share one manager therefore share each model and whatever state its implementation object
 * holds. A second manager builds its own separate set of models.
 */
using LocalModels.Bean;
using LocalModels.ModelImpl;
using LocalModels.Model;
using LitJson;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;

namespace LocalModels {
    public class LocalModelManager {

        /// <summary>
        /// Each of these fields stays null until its getter first runs, and nothing in this class
        /// clears or replaces them afterwards.
        /// </summary>
        private Timegift_configModel Timegift_configModelInstance;

        private Cannon_wave2Model Cannon_wave2ModelInstance;

        private Gift_Sheet1Model Gift_Sheet1ModelInstance;

        private Timegift_TimeModel Timegift_TimeModelInstance;

        private Cannon_waveModel Cannon_waveModelInstance;

        private Cannon_rushModel Cannon_rushModelInstance;

        private Language_ComparisonTableModel Language_ComparisonTableModelInstance;

        private Cannon_configModel Cannon_configModelInstance;

        /// <summary>
        /// Builds no models here; each one is created on demand by its getter.
        /// </summary>
        public LocalModelManager() {
        }


        /// <summary>
        /// The first call creates the model, which creates its implementation object as a field
        /// initializer; every later call returns the cached instance.
        /// </summary>
        public Timegift_configModel GetTimegift_configModelInstance() {
            if (Timegift_configModelInstance == null) {
                Timegift_configModelInstance = new Timegift_configModel();
            }
            return Timegift_configModelInstance;
        }

        public Cannon_wave2Model GetCannon_wave2ModelInstance() {
            if (Cannon_wave2ModelInstance == null) {
                Cannon_wave2ModelInstance = new Cannon_wave2Model();
            }
            return Cannon_wave2ModelInstance;
        }

        public Gift_Sheet1Model GetGift_Sheet1ModelInstance() {
            if (Gift_Sheet1ModelInstance == null) {
                Gift_Sheet1ModelInstance = new Gift_Sheet1Model();
            }
            return Gift_Sheet1ModelInstance;
        }

        public Timegift_TimeModel GetTimegift_TimeModelInstance() {
            if (Timegift_TimeModelInstance == null) {
                Timegift_TimeModelInstance = new Timegift_TimeModel();
            }
            return Timegift_TimeModelInstance;
        }

        public Cannon_waveModel GetCannon_waveModelInstance() {
            if (Cannon_waveModelInstance == null) {
                Cannon_waveModelInstance = new Cannon_waveModel();
            }
            return Cannon_waveModelInstance;
        }

        public Cannon_rushModel GetCannon_rushModelInstance() {
            if (Cannon_rushModelInstance == null) {
                Cannon_rushModelInstance = new Cannon_rushModel();
            }
            return Cannon_rushModelInstance;
        }

        public Language_ComparisonTableModel GetLanguage_ComparisonTableModelInstance() {
            if (Language_ComparisonTableModelInstance == null) {
                Language_ComparisonTableModelInstance = new Language_ComparisonTableModel();
            }
            return Language_ComparisonTableModelInstance;
        }

        /// <summary>
        /// Follows the same lazy pattern as the other getters, so a new table needs its own field
        /// and a getter shaped this way.
        /// </summary>
        public Cannon_configModel GetCannon_configModelInstance() {
            if (Cannon_configModelInstance == null) {
                Cannon_configModelInstance = new Cannon_configModel();
            }
            return Cannon_configModelInstance;
        }

    }

}
