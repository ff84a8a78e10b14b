/*
 * Gives LocalModel a fresh Timegift_Time as its bean builder and keys each Timegift_Time row by
 * its ID field as an Int32.
 */
using LocalModels.Bean;
using DataModel;
using System;
using UnityEngine;

namespace LocalModels.ModelImpl {
    public class Timegift_TimeModelImpl : LocalModel<Timegift_Time, Int32> {
        protected override BeanBuilder GetBuilder() {
            return new Timegift_Time();
        }
        protected override int GetBeanKey(Timegift_Time bean) {
            return bean.ID;
        }
    }

}
