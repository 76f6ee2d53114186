int engineSpeed = 800;
double throttle;
const int maxSpeed = 6500;
